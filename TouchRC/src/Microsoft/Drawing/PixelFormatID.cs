namespace Microsoft.Drawing
{
    /// <summary>
    /// Pixel format of bitmap data. No format is named by the code that uses it.
    /// </summary>
    public enum PixelFormatID
    {
    }
}
