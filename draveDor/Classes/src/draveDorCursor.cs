/*
 * Wraps an AlphaPictureBox that shows the cursor image from the application's Images folder, and
 * exposes its size and position through pass-through properties. Each constructed instance
 * replaces the static Instance, so the last one created is the one other code reaches through it.
 */
using AlphaMobileControls;
using System.Drawing;
using System.Drawing.Imaging;
using draveDor.Utils;

namespace draveDor.Classes
{
    public class draveDorCursor
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor; null until a cursor has been created.
        /// </summary>
        public static draveDorCursor Instance { get; private set; }

        public AlphaPictureBox Image { get; private set; }
        public System.Drawing.Size Size
        {
            get
            {
                return Image.Size;
            }
            set
            {
                Image.Size = value;
            }
        }
        public System.Drawing.Point Location
        {
            get
            {
                return Image.Location;
            }
            set
            {
                Image.Location = value;
            }
        }

        /// <summary>
        /// Reads come from Location, and writes go straight to the picture box, so both views stay
        /// in step.
        /// </summary>
        public int Top
        {
            get
            {
                return Image.Location.Y;
            }
            set
            {
                Image.Top = value;
            }
        }
        public int Left
        {
            get
            {
                return Image.Location.X;
            }
            set
            {
                Image.Left = value;
            }
        }
        public int Width
        {
            get
            {
                return Image.Size.Width;
            }
            set
            {
                Image.Width = value;
            }
        }
        public int Height
        {
            get
            {
                return Image.Size.Height;
            }
            set
            {
                Image.Height = value;
            }
        }

        #endregion

        #region Constructors

        public draveDorCursor()
        {
           // This is assigned before any other work, so Instance points to this object even if
           // loading the image below throws.
           Instance = this;
         
           Image = new AlphaPictureBox();
               
           // The bitmap is opened only to read the image's pixel dimensions, which become the
           // control's size. It is disposed right after.
           Bitmap bmp = new Bitmap(System.IO.Path.Combine(draveDorUtils.ApplicationDirectory, "Images/cursor.png"));
           
           Size = new System.Drawing.Size(bmp.Width, bmp.Height);
           bmp.Dispose();
           bmp = null;

           Location = new System.Drawing.Point(0, 0);
           // The same file is loaded a second time, as the AlphaImage that the picture box draws.
           Image.Image = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\cursor.png");
        }

        #endregion

        #region Methods

        private void LoadFromXml(string p_sCursorXmlPath)
        {
        }

        #endregion
    }
}
