/*
 * Panel that, when ShowPlayButton is set, adds a single play button during InitControl, forwards
 * its clicks as PlayClick, and re-places the button along the bottom edge whenever the panel's
 * height changes.
 */
using System;
using System.Collections.Generic;

using Fluid;
using Fluid.Controls;

using TouchRC.Logic;

namespace TouchRC.Custom_Controls
{
    public class MetadataDescriptionPanel : AdjustablePanel
    {
        private List<TouchButton> m_Buttons = new List<TouchButton>();
        private bool m_ShowPlayButton = true;

        protected override void InitControl()
        {
            base.InitControl();

            this.HeightChanged += new EventHandler(MetadataDescriptionPanel_HeightChanged);

            // m_ShowPlayButton is read here only to decide whether the button is created; setting
            // ShowPlayButton later neither adds nor removes it.
            if (m_ShowPlayButton)
            {
                TouchButton playButton = new TouchButton();

                playButton.Image = ImageFactory.GetIImageImageType(ImageTypes.metadata_play);

                playButton.Click += new EventHandler(playButton_Click);
                playButton.Visible = true;
                m_Buttons.Add(playButton);
                this.Controls.Add(playButton);
            }
        }

        void MetadataDescriptionPanel_HeightChanged(object sender, EventArgs e)
        {
            PositionButtons();
        }

        public event EventHandler PlayClick;

        /// <summary>
        /// The button is passed on as sender, so PlayClick handlers see the play button rather than
        /// this panel.
        /// </summary>
        private void playButton_Click(object sender, EventArgs e)
        {
            if (this.PlayClick != null)
                this.PlayClick(sender, e);
        }

        public void PositionButtons()
        {
            if (m_ShowPlayButton)
            {
                if (m_Buttons.Count > 5)
                    throw new Exception("Too many options, I can't handle that many!!");

                int screenWidth = AppSettings.ScreenResolution.Width,
                            buttonDim = AppSettings.ButtonDimensions,
                            height = UnscaleY(this.Height),
                            buttonMargin = 10;

                // Bottom-aligned with a 10-unit margin, e.g. an unscaled height of 300 with
                // 48-unit buttons gives y = 242. The horizontal centre is taken from the screen
                // width, not the panel width, so the button is centred in the panel only when the
                // panel spans the screen.
                int y = height - (buttonDim + buttonMargin);

                int middlePosition = ((screenWidth - buttonDim) / 2);

                TouchButton currentButton = m_Buttons[0];

                currentButton.Bounds = new System.Drawing.Rectangle(currentButton.ScaleX(middlePosition), currentButton.ScaleY(y),
                    currentButton.ScaleX(buttonDim), currentButton.ScaleY(buttonDim));
            }
        }

        public bool ShowPlayButton
        {
            get { return m_ShowPlayButton; }
            set { m_ShowPlayButton = value; }
        }
    }
}
