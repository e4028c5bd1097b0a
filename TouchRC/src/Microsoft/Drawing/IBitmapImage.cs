/*
 * COM interop view of a bitmap, bound by its GUID to an IUnknown vtable whose slots follow
 * declaration order, so members must not be reordered. PreserveSig returns each raw HRESULT as
 * uint rather than throwing, so callers must check it themselves.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Microsoft.Drawing
{
    [ComImport, ComVisible(true), Guid("327ABDAA-072B-11D3-9D7B-0000F81EF32E"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBitmapImage
    {
        [PreserveSig]
        uint GetSize(out Size size);

        [PreserveSig]
        uint GetPixelFormatID(out PixelFormatID pixelFormat);

        [PreserveSig]
        uint LockBits(
            ref Rectangle rect,
            UInt32 flags,
            PixelFormatID pixelFormat,
            out BitmapData lockedBitmapData);

        [PreserveSig]
        uint UnlockBits(ref BitmapData lockedBitmapData);

        [PreserveSig]
        uint GetPalette();

        [PreserveSig]
        uint SetPalette();
    }
}
