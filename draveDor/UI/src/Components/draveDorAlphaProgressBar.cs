/*
 * A progress bar drawn as two stacked image boxes on a transparent panel: the background fills the
 * panel, and the foreground is stretched to a width proportional to Value. Setting Value and
 * resizing the panel both recompute the image sizes through the same handler.
 */
using System;
using AlphaMobileControls;
using System.Drawing;

namespace draveDor.UI.Components
{
    public class draveDorAlphaProgressBar : AlphaPanel
    {
        #region members

        private const int DEFAULT_MIN_VALUE = 0;
        private const int DEFAULT_MAX_VALUE = 100;
        private AlphaPictureBox backgroundImage;
        private AlphaPictureBox foregroundImage;
        #endregion

        #region properties

        private int _Value;

        public int Value
        {
            get { return _Value; }
            set 
            {
                if (value >= MinValue && value <= MaxValue)
                {
                    this._Value = value;
                    // The fill is sized to the new value, and a repaint is requested only when
                    // the value is actually stored.
                    draveDorAlphaProgressBar_Resize(this, EventArgs.Empty);
                    Invalidate();
                }
                else
                    throw new InvalidOperationException("Value must be placed between MinValue and MaxValue");
            }
        }

        /// <summary>
        /// Changing either bound neither rechecks Value nor resizes the foreground, so the fill
        /// stays as it was until Value is set or the panel resizes.
        /// </summary>
        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        #endregion

        #region ctor

        public draveDorAlphaProgressBar(string p_sBackgroundImagePath, string p_sForegroundImagePath)
        {
            this.SuspendLayout();
            foregroundImage = new AlphaPictureBox();
            backgroundImage = new AlphaPictureBox();
            foregroundImage.Image = AlphaImage.CreateFromFile(p_sForegroundImagePath);
            backgroundImage.Image = AlphaImage.CreateFromFile(p_sBackgroundImagePath);
            foregroundImage.Location = new Point(0,0);
            backgroundImage.Location = new Point(0, 0);
            Controls.Add(foregroundImage);
            Controls.Add(backgroundImage);
            this.ResumeLayout();
            // The bounds must be set before Value, because the setter checks against them and its
            // resize call divides by MaxValue - MinValue, which would be zero with both bounds at
            // 0.
            MinValue = DEFAULT_MIN_VALUE;
            MaxValue = DEFAULT_MAX_VALUE;
            Value = DEFAULT_MIN_VALUE;
            this.Resize += new EventHandler(draveDorAlphaProgressBar_Resize);
            this.BackColor = Color.Transparent;
            
        }

   
        void draveDorAlphaProgressBar_Resize(object p_oSender, EventArgs p_oEventArgs)
        {
            // The background always covers the whole panel, the foreground the share of it that
            // Value has reached between MinValue and MaxValue.
            backgroundImage.Size = this.Size;
            foregroundImage.Height = this.Height;
            // Multiplying before dividing keeps integer precision, e.g. Width 200, range 0–100,
            // Value 25 gives 200 * 25 / 100 = 50. MaxValue must exceed MinValue here.
            foregroundImage.Width = this.Width * (Value - MinValue) / (MaxValue - MinValue);
        }

        #endregion
    }
}
