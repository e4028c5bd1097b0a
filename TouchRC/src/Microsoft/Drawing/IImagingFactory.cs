namespace Microsoft.Drawing
{
    /// <summary>
    /// Creates images from files. The result is a raw HRESULT: zero is success, and on failure
    /// image is null.
    /// </summary>
    public interface IImagingFactory
    {
        uint CreateImageFromFile(string filename, out IImage image);
    }
}
