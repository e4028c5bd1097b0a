// Stand-in for the device's COM imaging factory, which this platform does not have.
// It loads image files through System.Drawing and draws them on a device context, behind the
// IImagingFactory and IImage interfaces that 009 TouchRC calls. Linked into TouchRC.csproj.
using System;
using System.Drawing;

namespace Microsoft.Drawing
{
    public class ImagingFactoryStandIn : IImagingFactory
    {
        const uint E_FAIL = 0x80004005;

        public uint CreateImageFromFile(string filename, out IImage image)
        {
            image = null;
            try
            {
                // A copy, so the file is not held open while the image lives.
                using (Bitmap file = new Bitmap(filename))
                {
                    image = new BitmapImageStandIn(new Bitmap(file));
                }
                return 0;
            }
            catch (Exception)
            {
                return E_FAIL;
            }
        }
    }

    public class BitmapImageStandIn : IImage
    {
        const uint E_NOTIMPL = 0x80004001;
        readonly Bitmap m_Bitmap;

        public BitmapImageStandIn(Bitmap bitmap)
        {
            m_Bitmap = bitmap;
        }

        public uint GetImageInfo(out ImageInfo info)
        {
            info = new ImageInfo();
            info.Width = (uint)m_Bitmap.Width;
            info.Height = (uint)m_Bitmap.Height;
            return 0;
        }

        public uint Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr NULL)
        {
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                g.DrawImage(m_Bitmap, dstRect);
            }
            return 0;
        }

        public uint GetPhysicalDimension(out Size size) { size = Size.Empty; return E_NOTIMPL; }
        public uint SetImageFlags(UInt32 flags) { return E_NOTIMPL; }
        public uint PushIntoSink() { return E_NOTIMPL; }
        public uint GetThumbnail(UInt32 thumbWidth, UInt32 thumbHeight, out IImage thumbImage) { thumbImage = null; return E_NOTIMPL; }
    }
}
