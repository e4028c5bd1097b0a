/*
 * Describes a field entry whose Type is always Separator. The name and title are passed on to
 * FieldInfo.
 */
namespace MediaBaseMobile.UI
{
    using System;
    /// <summary>
    /// A separator.
    /// </summary>
    public class Separator : FieldInfo
    {
        #region Constructors

        public Separator(string name, string title)
            : base(name, title)
        {
            Type = FieldType.Separator;
        }

        #endregion
    }
}
