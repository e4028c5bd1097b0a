/*
 * Draws a stopwatch face and its hands inside a FluidPanel. The face is an embedded JPEG that the
 * Stoppuhr property loads once and halves on displays whose horizontal scale factor is below 2.
 * OnPaint reads the shared elapsed time Messung.aktualsek and the split times on Pages.nmea.calc.
 * It draws a coloured hand and a label for each split that is set, and finishes with the black
 * running hand. PaintZeiger turns any seconds value into a line from the dial centre, and the
 * quarter-mile and kilometre times appear only when DeviceID.DeviceID.AktiviertCached() returns
 * true; otherwise their labels show the demo text.
 */
using System;
using System.Text;
using System.Drawing;
using Fluid.Controls;
using System.Diagnostics;

namespace test
{
    class Clock : FluidPanel
    {
        /// <summary>
        /// The font and brushes draw the split labels, each in the colour of its hand.
        /// </summary>
        Font fontKlein = new Font("Arial", 9f, FontStyle.Bold);
        Brush brushRot = new SolidBrush(Color.Red);
        Brush brushBlau = new SolidBrush(Color.Blue);
        Brush brushGreen = new SolidBrush(Color.Green);
        /// <summary>
        /// The black running-hand pen is twice as wide as the coloured split pens; all pens are
        /// built in the constructor because their widths come from ScaleX.
        /// </summary>
        Pen pen;
        Pen penRot;
        Pen penBlau;
        Pen penGruen;

        /// <summary>
        /// Added to every hand angle, so zero seconds points 26 degrees clockwise from straight up.
        /// </summary>
        double startgrad = 26;

        public Clock(int x, int y, int w, int h) : base(x, y, w, h)
        {
            pen = new Pen(Color.Black, base.ScaleX(2));
            penRot = new Pen(Color.Red, base.ScaleX(1));
            penBlau = new Pen(Color.Blue, base.ScaleX(1));
            penGruen = new Pen(Color.Green, base.ScaleX(1));
        }

        Bitmap _Stoppuhr = null;
        Bitmap Stoppuhr
        {
            get
            {
                // The image is loaded and scaled only on first use; later paints reuse the cached
                // bitmap.
                if (_Stoppuhr == null)
                {
                    System.Reflection.Assembly assembly =System.Reflection.Assembly.GetExecutingAssembly();
                    System.IO.Stream stream = assembly.GetManifestResourceStream("test.Resourcen.stoppuhr.jpg");
                    Bitmap bmp = new Bitmap(stream);

                    Debug.WriteLine("ScaleFactor : " + base.ScaleFactor);
                    // At scale 2 or above the image keeps its stored size; below that it is
                    // halved, because OnPaint draws it without further scaling.
                    if (base.ScaleFactor.Width < 2f)
                    {
                        Bitmap bmp2 = new Bitmap(bmp.Width / 2, bmp.Height / 2);
                        Graphics gx2 = Graphics.FromImage(bmp2);
                        Rectangle source2 = new Rectangle(0, 0, bmp.Width / 2, bmp.Height / 2);
                        Rectangle dest2 = new Rectangle(0, 0, bmp.Width, bmp.Height);
                        // DrawImage takes the destination rectangle before the source, so the
                        // half-size source2 is where the picture lands and the full-size dest2 is
                        // what is read; a 200x100 image becomes 100x50.
                        gx2.DrawImage(bmp, source2, dest2, GraphicsUnit.Pixel);
                        gx2.Dispose();
                        bmp.Dispose();
                        bmp = bmp2;
                    }
                    _Stoppuhr = bmp;
                }
                return _Stoppuhr;
            }
        }

        public override void OnPaint(FluidPaintEventArgs e)
        {
            Graphics gx = e.Graphics;
            gx.DrawImage(Stoppuhr, e.ControlBounds.X, e.ControlBounds.Y);
            if(Pages.nmea!=null && Pages.nmea.calc!=null)
            {
                // Zero means the split has not been measured, and a split hand appears only once
                // the running time has passed it.
                if (Pages.nmea.calc.achtelmeile != 0 && Messung.aktualsek > Pages.nmea.calc.achtelmeile)
                {
                    PaintZeiger(gx, penRot, Pages.nmea.calc.achtelmeile,e.ControlBounds.X,e.ControlBounds.Y);
                    gx.DrawString(Language.GetString("8Meile")+"\r\n"+Pages.FormatSec(Pages.nmea.calc.achtelmeile), fontKlein, brushRot, e.ControlBounds.X + base.ScaleX(145), e.ControlBounds.Y + base.ScaleY(50));
                }
                if (Pages.nmea.calc.viertelmeile != 0 && Messung.aktualsek > Pages.nmea.calc.viertelmeile)
                {
                    // Without activation, no blue hand is drawn and the label shows the demo text
                    // in place of the time.
                    if(DeviceID.DeviceID.AktiviertCached())
                    {
                        PaintZeiger(gx,penBlau, Pages.nmea.calc.viertelmeile,e.ControlBounds.X,e.ControlBounds.Y);
                        gx.DrawString(Language.GetString("4Meile") + "\r\n" + Pages.FormatSec(Pages.nmea.calc.viertelmeile), fontKlein, brushBlau, e.ControlBounds.X + base.ScaleX(145), e.ControlBounds.Y + base.ScaleY(90));
                    }
                    else
                    {
                        gx.DrawString(Language.GetString("4Meile")+"\r\n"+Language.GetString("Demoversion!") , fontKlein, brushBlau, e.ControlBounds.X + base.ScaleX(145), e.ControlBounds.Y + base.ScaleY(90));
                    }
                }
                // Unlike the two mile splits, the kilometre split is drawn as soon as it is
                // non-zero, without comparing it with the running time.
                if (Pages.nmea.calc.einkm != 0)
                {
                    if (DeviceID.DeviceID.AktiviertCached())
                    {
                        PaintZeiger(gx, penGruen, Pages.nmea.calc.einkm, e.ControlBounds.X, e.ControlBounds.Y);
                        gx.DrawString(Language.GetString("1000Meter")+"\r\n"+Pages.FormatSec(Pages.nmea.calc.einkm), fontKlein, brushGreen, e.ControlBounds.X + base.ScaleX(145), e.ControlBounds.Y + base.ScaleY(130));
                    }
                    else
                    {
                        gx.DrawString(Language.GetString("1000Meter") + "\r\n" + Language.GetString("Demoversion!"), fontKlein, brushGreen, e.ControlBounds.X + base.ScaleX(145), e.ControlBounds.Y + base.ScaleY(130));
                    }
                }
            }
            // The running hand is drawn last so that it lies on top of the split hands.
            PaintZeiger(gx,pen,Messung.aktualsek,e.ControlBounds.X,e.ControlBounds.Y);
        }
        public override void Focus()
        {
            base.Focus();
            Form1.HideMenu();
            Pages.auswertungListBox.CameFromArchivePage = false;
            DeviceID.DeviceID.AktiviertCached();
        }

        void PaintZeiger(Graphics g, Pen mypen, double sek, int x, int y)
        {
            const int gradprosek = 6;
            // Six degrees per second gives one full turn per minute; with the 26-degree offset, 10
            // s gives 86 degrees.
            double angle = sek * gradprosek; //(sek/60) * 360;
            angle += startgrad;
            int laenge = base.ScaleY(58);
            // Angles run clockwise from 12 o'clock: cos gives the upward part, which is subtracted
            // because screen y grows downward, and sin gives the rightward part. At scale 1 the
            // length is 58, so 0 s (26 degrees) gives v = 52 and h = 25, putting the tip 25 px
            // right of and 52 px above the centre.
            int v = (int)(Math.Cos(angle * Math.PI / 180) * laenge);
            int h = (int)(Math.Sin(angle * Math.PI / 180) * laenge);
            // The pivot sits 70 scaled px right of and 117 below the control's corner, and the int
            // casts above truncate toward zero.
            int ycenter = y + base.ScaleY(117);
            int xcenter = x + base.ScaleX(70);
            int newy = ycenter - v;
            int newx = xcenter + h;
            g.DrawLine(mypen, xcenter, ycenter, newx, newy);
        }
    }


}
