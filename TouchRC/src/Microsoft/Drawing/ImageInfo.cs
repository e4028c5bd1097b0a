namespace Microsoft.Drawing
{
    /// <summary>
    /// Size of an image in pixels, as filled by IImage.GetImageInfo.
    /// </summary>
    public struct ImageInfo
    {
        public uint Width;
        public uint Height;
    }
}
