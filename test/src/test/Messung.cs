/*
 * Lays out the measurement page: a speed label strip at the top, the Clock stopwatch below it and
 * a start button near the bottom. A 125 ms timer started by StartTimer recomputes the static
 * aktualsek, which Clock.OnPaint reads, from Environment.TickCount and the start ticks in
 * Pages.nmea.calc, then repaints the clock. The button does no work itself; it raises Continue for
 * the owner to handle.
 */
using System;
using System.Text;
using Fluid.Controls;
using System.Drawing;

namespace test
{
    class Messung : FluidPanel
    {
        public System.Windows.Forms.Timer timer;
        /// <summary>
        /// Elapsed seconds of the current run, shared with Clock; it is zero whenever no start is
        /// recorded or no calculator exists.
        /// </summary>
        public static double aktualsek = 0.0;
        Clock stoppuhr;
        public FluidLabel labelGeschwindigkeit;
        /// <summary>
        /// Counts timer ticks since realstart became non-zero, driving the 100-step blend from
        /// start to realstart.
        /// </summary>
        double tcorrect = 0;
        /// <summary>
        /// The initializer gives the field a button before InitControl replaces it with the one
        /// that is shown.
        /// </summary>
        public FluidButton startStopBtn = new FluidButton();
        Brush brWhite = new SolidBrush(Color.White);
        protected override void InitControl()
        {
            base.InitControl();

            Bounds = new Rectangle(0, 0, 240, 300);

            // The clock sits just below the 20-px label strip.
            stoppuhr = new Clock(0, 20, 240, 195);
            Controls.Add(stoppuhr);

            FluidButton btn = new FluidButton(Language.GetString("Start"), 90, 268, 100, 32);
            startStopBtn = btn;
            btn.Click += new EventHandler(startStopBtn_Click);
            btn.ForeColor = Color.White;
            // The button is anchored to the bottom, and OnSizeChanged recentres it horizontally.
            btn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;

            Controls.Add(btn);

            labelGeschwindigkeit = new FluidLabel("", 0, 0, 240, 20);

            labelGeschwindigkeit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            labelGeschwindigkeit.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            labelGeschwindigkeit.ForeColor = Color.Black;
            labelGeschwindigkeit.BackColor = Color.White;
            labelGeschwindigkeit.Visible = true;

            Controls.Add(labelGeschwindigkeit);
            DataLayer.CreateDateBase();
        }

        public void StartTimer()
        {
            // Disposing the previous timer stops it, so repeated calls leave only one timer
            // ticking.
            if (timer != null) timer.Dispose();
            timer = new System.Windows.Forms.Timer();
            timer.Tick += new EventHandler(t_Tick);
            // 125 ms gives eight updates per second.
            timer.Interval = 125;
            timer.Enabled = true;
        }

        private void t_Tick(object sender, EventArgs e)
        {
            if (Pages.nmea != null && Pages.nmea.calc != null)
            {
                int start = Pages.nmea.calc.start;
                // A start of zero means no run is active, so the hand rests at zero.
                if (start == 0)
                {
                    aktualsek = 0;
                    stoppuhr.Invalidate();
                    return;
                }
                // Once realstart is known, the start tick moves toward it by a hundredth of the
                // gap per tick instead of jumping. With start 10000 and realstart 9000 the step is
                // 10, so tick 1 uses 9990, tick 50 uses 9500 and from tick 100 on it is exactly
                // 9000, about 12.5 s at this interval.
                if (Pages.nmea.calc.realstart != 0)
                {
                    tcorrect++;
                    if (tcorrect < 100)
                    {
                        double abwstart = Pages.nmea.calc.start - Pages.nmea.calc.realstart;
                        double korr = abwstart / 100;
                        start = (int)(Pages.nmea.calc.start - (korr * tcorrect));
                    }
                    else start = Pages.nmea.calc.realstart;
                }
                else if (Pages.nmea.calc.realstart == 0) tcorrect = 0;

                // Ticks are milliseconds: TickCount 25000, start 20000 and delta 500 give 5500,
                // that is 5.5 s.
                int differenz = Environment.TickCount - start + Pages.nmea.calc.startpostickcountdelta;
                aktualsek = (double)differenz / 1000;
            }
            else
            {
                aktualsek = 0;
            }
            stoppuhr.Invalidate();
        }

        private void startStopBtn_Click(object sender, EventArgs e)
        {
            // Raised only when a handler is attached.
            if (Continue != null) Continue(this, e);
        }
        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            // Centres the button horizontally whenever the panel is resized.
            startStopBtn.Left = (base.Width - startStopBtn.Width) / 2;
        }
        /// <summary>
        /// Showing the measurement page focuses the stopwatch, which hides the menu.
        /// </summary>
        public override void Focus()
        {
            stoppuhr.Focus();
        }
        public event EventHandler Continue;
        public override void OnPaint(FluidPaintEventArgs e)
        {
            int h = base.Bounds.Height;
            h -= base.ScaleY(195);
            // Fills white behind the button area before the child controls paint; at scale 1 and
            // height 300 the band starts at y 247 and is 105 high.
            e.Graphics.FillRectangle(brWhite, 0, base.ScaleY(247), base.ScaleX(240), h);
            base.OnPaint(e);
        }
    }
}
