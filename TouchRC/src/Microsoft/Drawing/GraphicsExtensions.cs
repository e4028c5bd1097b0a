using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Microsoft.Drawing
{
    public static class GraphicsExtensions
    {
        /// <summary>
        /// Draws the image with its alpha channel into dest through the device context. The
        /// context does not carry the Graphics transform, so dest is first moved into device
        /// coordinates.
        /// </summary>
        public static void DrawImageAlphaChannel(this Graphics g, IImage image, Rectangle dest)
        {
            Point[] corner = { dest.Location };
            using (Matrix transform = g.Transform)
            {
                transform.TransformPoints(corner);
            }
            Rectangle target = new Rectangle(corner[0], dest.Size);
            IntPtr hdc = g.GetHdc();
            try
            {
                image.Draw(hdc, ref target, IntPtr.Zero);
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Size of the text wrapped to width, rounded up to whole pixels.
        /// </summary>
        public static Size MeasureStringEx(this Graphics g, string text, Font font, int width)
        {
            SizeF size = g.MeasureString(text, font, width);
            return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
        }
    }
}
