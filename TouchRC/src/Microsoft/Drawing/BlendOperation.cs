namespace Microsoft.Drawing
{
    // SDK: AC_SRC_OVER only (default)
    public enum BlendOperation : byte
    {
        /// <summary>
        /// Zero, byte-sized for the BlendOp field of BlendFunction.
        /// </summary>
        AC_SRC_OVER = 0x00
    }
}
