/*
 * COM interop view of an image, bound by GUID to an IUnknown vtable in declaration order, so
 * members must not be reordered. It reports size and info, draws into a device-context rectangle
 * and hands back thumbnails as further IImage objects, each method returning its HRESULT as uint.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Microsoft.Drawing
{
    [ComImport]
    [ComVisible(true)]
    [GuidAttribute("327ABDA9-072B-11D3-9D7B-0000F81EF32E")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IImage
    {
        [PreserveSig]
        uint GetPhysicalDimension(out Size size);

        [PreserveSig]
        uint GetImageInfo(out ImageInfo info);

        [PreserveSig]
        uint SetImageFlags(UInt32 flags);

        [PreserveSig]
        uint Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr NULL);

        [PreserveSig]
        uint PushIntoSink();

        [PreserveSig]
        uint GetThumbnail(UInt32 thumbWidth, UInt32 thumbHeight, out IImage thumbImage);
    }
}
