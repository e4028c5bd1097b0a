/*
 * Pairs a media category with a settable used flag and exposes that category's title directly.
 */
namespace MediaBaseMobile.UI
{
    public class CategoryListBoxItem
    {
        private MediaCategory _category;
        private bool _isUsed;

        public MediaCategory Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// Reads through the stored category, so Category must be assigned before Title is read.
        /// </summary>
        public string Title
        {
            get { return _category.Title; }
        }

        public bool IsUsed
        {
            get { return _isUsed; }
            set { _isUsed = value; }
        }
    }
}
