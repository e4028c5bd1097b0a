/*
 * Sequential-layout struct that IBitmapImage.LockBits fills and UnlockBits takes back; field order
 * must match the native structure.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
    [StructLayoutAttribute(LayoutKind.Sequential)]
    public struct BitmapData
    {
        public uint Width;
        public uint Height;
        public Int32 Stride;
        public PixelFormatID PixelFormat;
        public IntPtr Scan0;
        public IntPtr Reserved;
    }
}
