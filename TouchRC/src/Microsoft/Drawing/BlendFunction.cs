/*
 * Sequential four-byte struct; keep the field order, since interop marshals it by position, one
 * byte per field.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
    [StructLayout(LayoutKind.Sequential)]
    public struct BlendFunction
    {
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    }
}
