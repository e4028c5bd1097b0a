namespace Microsoft.Drawing
{
    /// <summary>
    /// Byte-sized to fit the AlphaFormat byte of BlendFunction.
    /// </summary>
    public enum AlphaFormat : byte
    {
        // Use ONLY as source alpha
        AC_SRC_ALPHA    = 0x01
    }
}
