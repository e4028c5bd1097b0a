/*
 * Label drawn as a progress bar for the playback position that can also be clicked to seek.
 * SetNewValues stores the times and repaints, and a click jumps the remote computer to the
 * matching time and then sends Play.
 */
using System;
using Fluid.Controls;
using System.Drawing;

using TouchRC.Logic;

namespace TouchRC.Custom_Controls
{
    public class ProgressBar : FluidLabel
    {
        #region globals
        private TimeSpan m_CurrentTime = TimeSpan.Zero;
        private TimeSpan m_TotalTime = TimeSpan.Zero;

        #endregion 

        #region public methods
        public void SetNewValues(TimeSpan currentTime, TimeSpan totalTime)
        {
            m_CurrentTime = currentTime;
            m_TotalTime = totalTime;
            this.Refresh();
        }

        private int GetFillWidth()
        {
            int fillWidth = 0;
            double ratio;

            // A zero or negative total leaves the bar empty and avoids dividing by zero.
            if (m_TotalTime.TotalSeconds <= 0)
                return fillWidth;

            ratio = m_CurrentTime.TotalSeconds / m_TotalTime.TotalSeconds;   
            // e.g. 30 s of a 120 s total on a 200-pixel bar fills 50 pixels.
            fillWidth = (int)((Width) * ratio);

            return fillWidth;
        }
        #endregion

        #region public overrides
        public override void OnPaint(FluidPaintEventArgs e)
        {
            using (SolidBrush white = new SolidBrush(Color.White), black = new SolidBrush(Color.Black))
            {
                // Order matters: a white rectangle, then black inset by one pixel to leave a white
                // border, then white fill drawn on top for the elapsed part.
                e.Graphics.FillRectangle(white, Bounds.X, Bounds.Y, Width, Height);
                e.Graphics.FillRectangle(black, Bounds.X + 1, Bounds.Y + 1, Width - 2, Height - 2);
                e.Graphics.FillRectangle(white, Bounds.X, Bounds.Y, GetFillWidth(), Height);
            }
        }

        public override bool Active
        {
            get
            {
                return true;
            }
        }

        public override bool OnClick(PointEventArgs e)
        {
            // Click X divided by the width picks a fraction of the total, truncated to whole
            // seconds: X 100 on a 200-wide bar with a 3600 s total seeks to 1800 s.
            double ratio = (double)e.X / Width;

            TimeSpan ts = TimeSpan.FromSeconds((int)(ratio * m_TotalTime.TotalSeconds));

            VmcControllerRemote controller = new VmcControllerRemote(MainMenuPanel.CurrentComputer);

            controller.JumpToTime(ts);

            controller.PressButton(RemoteCommands.ButtonCommands.Play);

            return true;
        }
        #endregion
    }
}
