namespace MediaBaseMobile.Properties
{
    using System.Drawing;

    /// <summary>
    /// The program's images, read from the blank placeholder PNGs embedded from the project's
    /// Resources folder (no art for them was shipped).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Load(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream(name + ".png"));
        }

        internal static Bitmap search { get { return Load("search"); } }
        internal static Bitmap searchd { get { return Load("searchd"); } }
        internal static Bitmap info { get { return Load("info"); } }
        internal static Bitmap saved { get { return Load("saved"); } }
        internal static Bitmap open { get { return Load("open"); } }
        internal static Bitmap plus { get { return Load("plus"); } }
        internal static Bitmap minus { get { return Load("minus"); } }
        internal static Bitmap nocoverSmall { get { return Load("nocoverSmall"); } }
    }
}
