/*
 * Draws an image as a label's background and fits it inside ImageBounds, optionally keeping its
 * aspect ratio and centring it. Setting Image triggers a repaint. Each paint reads ImageBounds,
 * which falls back to the control's own size when unset. DummyButton reuses the same drawing but
 * reports itself inactive and ignores clicks.
 */
using System.Drawing;
using Fluid.Controls;
using Microsoft.Drawing;

namespace TouchRC.Custom_Controls
{
    public class TouchButton : FluidLabel
    {
        private Microsoft.Drawing.IImage m_Image = null;
        private Size m_ImageBounds;
        private string[] m_ValidImages = {".png", ".jpg", ".gif", ".bmp"};
        private bool m_MaintainImageAspectRatio = true;

        public TouchButton()
        {
        }

        public TouchButton(int x, int y, int width, int height) : base(string.Empty, x, y, width, height)
        {
        }

        // Only the base dispose: Dispose waits for pending finalizers, which the finalizer thread
        // must not do.
        ~TouchButton()
        {
            base.Dispose();
        }

        public IImage Image
        {
            set
            {
                m_Image = value;
                // Forces a repaint so the new image shows at once.
                Invalidate();
            }
            get { return m_Image; }
        }

        public Size ImageBounds
        {
            set { m_ImageBounds = value; }
            get
            {
                // An unset (empty) size makes the image area the whole control.
                if (m_ImageBounds == Size.Empty)
                    return Bounds.Size;
                return m_ImageBounds;
            }
        }

        /// <summary>
        /// Always true here; DummyButton overrides it to false.
        /// </summary>
        public override bool Active
        {
            get { return true; }
        }

        public bool MaintainImageAspectRatio
        {
            get { return m_MaintainImageAspectRatio; }
            set { m_MaintainImageAspectRatio = value; }
        }

        /// <summary>
        /// The drawing rectangle comes from ImageBounds, offset by the control's position in
        /// e.ControlBounds.
        /// </summary>
        protected override void OnPaintBackground(FluidPaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle locatePicture = new Rectangle();
            int locatePictureWidth = ImageBounds.Width, locatePictureHeight = ImageBounds.Height;
            int locatePictureX = e.ControlBounds.X, locatePictureY = e.ControlBounds.Y;

            // When false, the image is stretched to the full ImageBounds at the control's top-left
            // corner.
            if (m_MaintainImageAspectRatio)
            {
                //Gets the width and height of the image
                ImageInfo imageInfo;
                m_Image.GetImageInfo(out imageInfo);

                //Figures out whether to resize by height or width
                double heightRatio = (double) imageInfo.Height/locatePictureHeight;
                double widthRatio = (double) imageInfo.Width/locatePictureWidth;
                // Keeps the side that constrains more. For a 200x200 image in 100x50 bounds,
                // heightRatio is 4 and widthRatio is 2, so the else branch sets the width to
                // 50*1=50 and the X offset below becomes (100-50)/2=25.
                if (heightRatio < widthRatio)
                {
                    double ratio = (double) imageInfo.Height/imageInfo.Width;
                    locatePictureHeight = (int) (locatePictureWidth*ratio);
                }
                else
                {
                    double ratio = (double) imageInfo.Width/imageInfo.Height;
                    locatePictureWidth = (int) (locatePictureHeight*ratio);
                }

                //Now locates picture in the center of the frame
                locatePictureX += (ImageBounds.Width - locatePictureWidth)/2;
                locatePictureY += (ImageBounds.Height - locatePictureHeight)/2;
            }

            //Gives the bounds to draw the image in
            locatePicture = new Rectangle(locatePictureX, locatePictureY, locatePictureWidth, locatePictureHeight);

            //Draw image
            g.DrawImageAlphaChannel(m_Image, locatePicture);
        }

        /// <summary>
        /// Drops the image reference and disposes the base, then waits for pending finalizers and
        /// forces a full collection.
        /// </summary>
        public override void Dispose()
        {
            m_Image = null;
            base.Dispose();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
        }
    }

    public class DummyButton : TouchButton
    {
        public override bool Active
        {
            get { return false; }
        }

        public override bool OnClick(PointEventArgs e)
        {
            // Returning false leaves the click unhandled.
            return false;
        }

        protected override void OnPaintBackground(FluidPaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }
    }
}
