/*
 * Renders a speed-over-time chart of a QuarterMile.Calc into a Bitmap, entirely inside the
 * constructor. The constructor first works out the axis maxima maxsec and maxkmh, rounded up to
 * whole grid steps, because GetX and GetY divide by them. It then draws the frame and the
 * five-step grid with labels, the speed curve, and one marker per distance row through
 * DrawDistance. DrawDistance uses the instance font, so the font is disposed last. With fewer than
 * three speed rows nothing is drawn and bitmap stays null.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;


namespace test
{
    internal class Diagramm
    {
        private QuarterMile.Calc calc;

        private float fontsize
        {
            get { return 9.0f; }
        }

        private int height = 0;

        private int width = 0;


        /// <summary>
        /// Left plot edge sits a tenth of the width in, leaving room for the km/h labels, and endex
        /// stops a fortieth short of the right edge; width 240 gives 24 and 234.
        /// </summary>
        private int startx
        {
            get
            {
                return width / 10;
            }
        }

        private int endex
        {
            get
            {
                return width - width / 40;
            }
        }

        /// <summary>
        /// Length by which frame and grid lines run past the plot as tick marks, also used as the
        /// gap for axis labels; a hundredth of the height.
        /// </summary>
        private int Ueberhang
        {
            get
            {
                return height / 100;
            }
        }



        /// <summary>
        /// Bottom plot edge leaves the lowest tenth free for the seconds labels, and starty starts
        /// a fifteenth down; height 320 gives 288 and 21.
        /// </summary>
        private int endey
        {
            get
            {
                return height - height / 10;
            }
        }

        private int starty
        {
            get
            {
                return height / 15;
            }
        }

        private double maxkmh = 0.0;
        private double maxsec = 0.0;

        /// <summary>
        /// Maps seconds since the first speed sample linearly onto startx..endex; with width 240
        /// and maxsec 15 each second is 14 pixels, so 7.5 s lands at 24 + 105 = 129.
        /// </summary>
        private int GetX(double sec)
        {
            int w = endex - startx;
            double s = w / maxsec;

            return (int)(sec * s + startx);

        }

        /// <summary>
        /// 0 km/h maps to endey and maxkmh to starty; with height 320 and maxkmh 100, 50 km/h gives
        /// 288 - 133.5, truncated to 154. When AktiviertCached is false, speeds of 80 and above are
        /// drawn at 80.
        /// </summary>
        private int GetY(double kmh)
        {
            if (kmh >= 80 && !DeviceID.DeviceID.AktiviertCached()) kmh = 80;

            double h = (endey - starty) / maxkmh;

            return (int)(endey - kmh * h);
        }



        /// <summary>
        /// maxsec is rounded to a multiple of 5 and maxkmh to a multiple of 25, so with five grid
        /// steps the second labels are whole numbers and the km/h labels are multiples of 5.
        /// </summary>
        private int secmultiplikator = 5;
        private int kmhmultiplikator = 25;

        public Bitmap bitmap = null;

        private Font font = null;


        public Diagramm(QuarterMile.Calc c, int width, int height)
        {            
            this.calc = c;
            this.width = width;
            this.height = height;

            System.Diagnostics.Debug.WriteLine("Create Diagramm width: " + width + " / height: " + height);
            
            
            font = new Font("Arial", fontsize, FontStyle.Regular);

            DataRow lastStreckRow = null;
            if (calc.dtGeschwindigkeit.Rows.Count < 3)
            {
                bitmap = null;
                font.Dispose();
                return;
            }
            
            // Times are measured from the earliest speed sample; the range ends at the last
            // distance row if there is one, otherwise at the last speed sample.
            int mintickcount = (int)calc.dtGeschwindigkeit.Compute("min(TickCount)", "");
            if (calc.dtStrecke.Rows.Count > 0)
            {
                lastStreckRow = calc.dtStrecke.Rows[calc.dtStrecke.Rows.Count - 1];
                maxsec = (int)lastStreckRow["tickcount"];
            }
            else
            {
                maxsec = (int)calc.dtGeschwindigkeit.Compute("max(TickCount)", "");
            }
            // Adds 1.5 s, converts ticks to seconds, then rounds up to the next multiple of 5 even
            // when it is already one: 1000 to 13200 ticks gives 13.7 s, then 15.
            maxsec += 1500;
            maxsec = (maxsec - mintickcount) / 1000.0;
            maxsec = (((int)(maxsec / secmultiplikator)) + 1) * secmultiplikator;


            maxkmh = (double)calc.dtGeschwindigkeit.Compute("max(kmh)", "");
            // Same rounding for speed: 87.3 becomes 100, and exactly 100 becomes 125.
            maxkmh = (((int)(maxkmh / kmhmultiplikator)) + 1) * kmhmultiplikator;

            bitmap = new Bitmap(width, height);

            Graphics g = Graphics.FromImage(bitmap);

            g.Clear(Color.White);

            Pen framePen = new Pen(Color.Black, 2);
            Pen gridPen = new Pen(Color.Gray, 1);

            Pen p = null;


            Brush b = new SolidBrush(Color.Red);
            
            StringFormat stringformat = new StringFormat();
            stringformat.Alignment = StringAlignment.Far;


            // Lines run from the top (i = 0) to the bottom (i = 5), and the outer two use the
            // frame pen. Labels count down from maxkmh, right-aligned left of the axis; the top
            // slot shows the unit in the image corner instead.
            for (int i = 0; i <= 5; i++)
            {
                double l =  endey - starty;
                double y = (l / 5) * i;
                y += starty;
                if (i == 0 || i == 5) p = framePen; else p = gridPen;
                g.DrawLine(p, startx - Ueberhang, (int)y, endex, (int)y);  //Horizontalen Hilfslinien

                string s = ((maxkmh / 5) * (5 - i)).ToString();
                if (i == 0)
                {
                    s = "km/h";
                    g.DrawString(s, font, b, 0, 0);                    
                }
                else
                    g.DrawString(s, font, b, startx - Ueberhang - 2, (float)y - 18, stringformat);
            }

            b.Dispose();
            b = new SolidBrush(Color.Black);
            for (int i = 0; i <= 5; i++)
            {
                double l =  (endex - startx);
                double x = (l / 5) * i;
                x += startx;
                if (i == 0 || i == 5) p = framePen; else p = gridPen;

                g.DrawLine(p, (int)x, starty, (int)x, endey + Ueberhang); //Vertikale Hilfslinien

                string s = ((maxsec / 5) * i).ToString();
                // Only i = 0 yields "0"; it is replaced by the unit and drawn starting at the
                // axis, while the other labels are centred under their line.
                if (s == "0" )
                {
                    s = "Sek";
                    stringformat.Alignment = StringAlignment.Near;
                }
                else stringformat.Alignment = StringAlignment.Center;
                    
                g.DrawString(s, font, b, (float)x, endey + Ueberhang + 2, stringformat);
            }            
            
            int z = 0;

            DataView dvgeschwindigkeit = new DataView(calc.dtGeschwindigkeit);
            // Sorting makes DrawLines join samples in time order, and the filter keeps points
            // inside the rounded time window, left of endex.
            dvgeschwindigkeit.Sort = "tickcount";
            dvgeschwindigkeit.RowFilter = "tickcount <= " + (mintickcount + maxsec * 1000).ToString();
            Point[] points = new Point[dvgeschwindigkeit.Count];
            foreach (DataRowView r in dvgeschwindigkeit)
            {
                
                
                int tickcount = (int)r["Tickcount"];
                tickcount = tickcount - mintickcount;
                double dtickcount = tickcount / 1000.0;
                double kmh = (double)r["kmh"];

                points[z] = new Point(GetX(dtickcount), GetY(kmh));
                z++;
            }
            Pen curvePen;

            curvePen = new Pen(Color.FromArgb(255, 0, 0), 4);
            g.DrawLines(curvePen, points);

            curvePen.Dispose();
            curvePen = new Pen(Color.FromArgb(255, 20, 0), 3);            
            g.DrawLines(curvePen, points);
            
            curvePen.Dispose();
            curvePen = new Pen(Color.FromArgb(255, 40, 0), 2);            
            g.DrawLines(curvePen, points);

            curvePen.Dispose();
            curvePen = new Pen(Color.FromArgb(255, 60, 0), 1);            
            g.DrawLines(curvePen, points);
            curvePen.Dispose();


            foreach (DataRow r in calc.dtStrecke.Rows)
            {
                
                
                int tickcount = (int)r["Tickcount"];
                tickcount = tickcount - mintickcount;
                double dtickcount = tickcount / 1000.0;
                double distance = (double)r["distance"];

                DrawDistance(g, dtickcount, distance);
            }


            if (!DeviceID.DeviceID.AktiviertCached())
            {
                Font f = new Font("Arial", fontsize * 2, FontStyle.Bold);
                stringformat.Alignment = StringAlignment.Center;
                g.DrawString(Language.GetString("Demoversion!"), f, b, (endex - startx) / 2 + startx, GetY(80) - 40 * height / 320, stringformat);
                f.Dispose();
            }
            framePen.Dispose();
            gridPen.Dispose();
            b.Dispose();
            font.Dispose();
            g.Dispose();
        }


        /// <summary>
        /// The blue vertical line is drawn for 201 m, or for any distance when AktiviertCached is
        /// true. A centred label goes at the top edge; only 201, 402 and 1000 m get text.
        /// </summary>
        void DrawDistance(Graphics g, double sec, double meter)
        {
            Pen markPen = new Pen(Color.Blue, 2);
            Brush b = new SolidBrush(Color.Blue);


            StringFormat stringformat = new StringFormat();
            stringformat.Alignment = StringAlignment.Center;

            if (meter == 201.0 || DeviceID.DeviceID.AktiviertCached()) g.DrawLine(markPen, GetX(sec), starty - Ueberhang, GetX(sec), endey);

            string s = "";
            if (meter == 201.0) s = "1/8 mi";
            else if (meter == 402.0) s = "1/4 mi";
            else if (meter == 1000.0) s = "1 km";

            g.DrawString(s, font, b, GetX(sec), 0, stringformat);
            markPen.Dispose();
            b.Dispose();
        }          

    }
}
