/*
 * Full-screen panel that shows a media item's name in a header label and its description in a
 * panel pinned to the bottom. Both are drawn over the item's backdrop or poster, scaled to fit.
 * ShowMetadataPanel writes the play-button choice to a static field before constructing the panel,
 * and InitControl reads that field. ShowMetadata slides the panel in, fills the text and then
 * shows the description panel. Tapping the title closes the panel; Play queues a movie's files on
 * the current computer first.
 */
using System;
using System.Collections.Generic;
using TouchRC.Classes;
using Fluid.Controls;
using System.Drawing;
using TouchRC.Themes;
using Fluid.Native;
using Fluid.Themes.Themes;
using Fluid.Themes.Core;
using TouchRC.Custom_Controls;
using TouchRC.Logic;
using System.IO;
using Microsoft.Drawing;
using TouchRC.MetadataCaching;
using TouchRC.BarManagers;

namespace TouchRC
{
    public class MetadataPanel : FluidPanelBase
    {
        public static void ShowMetadataPanel(IMediaSummary mediaSummary, bool showPlayButton)
        {
            // The field is static, so this choice also applies to every panel created afterwards
            // until it is changed.
            m_ShowPlayButton = showPlayButton;
            MetadataPanel panel = new MetadataPanel(mediaSummary);
            panel.ShowMetadata();
        }
        private static bool m_ShowPlayButton = true;
        private IMediaSummary m_CurrentMedia = null;

        public MetadataPanel(IMediaSummary mediaSummary)
        {
            m_CurrentMedia = mediaSummary;
        }

        /// <summary>
        /// Backed by the static field, so setting it on one instance changes it for all instances.
        /// </summary>
        public bool ShowPlayButton
        {
            get { return m_ShowPlayButton; }
            set { m_ShowPlayButton = value; }
        }

        public override void SetControlPositions(ScreenOrientation screenOrientation)
        {
            int width = AppSettings.ScreenResolution.Width;
            int height = AppSettings.ScreenResolution.Height;

            // Heights start at zero and are computed by ReadjustHeight. The title is sized first
            // because the description's maximum height depends on it.
            m_TitleLabel.Bounds = new Rectangle(0, 0, m_TitleLabel.ScaleX(width), 0);
            m_DescriptionPanel.Bounds = new Rectangle(0, 0, m_DescriptionPanel.ScaleX(width), 0);

            m_TitleLabel.ReadjustHeight();

            m_DescriptionPanel.MaxHeight = height - m_TitleLabel.UnscaleY(m_TitleLabel.Height);
            m_DescriptionPanel.ReadjustHeight();

            // Places the description so its bottom meets the screen bottom. For example, a screen
            // height of 320 and a panel height of 120 give an unscaled top of 200.
            m_DescriptionPanel.Top = m_DescriptionPanel.ScaleY(height - m_DescriptionPanel.UnscaleY(m_DescriptionPanel.Height));
        }

        private AdjustablePanel m_TitleLabel;
        private MetadataDescriptionPanel m_DescriptionPanel;

        /// <summary>
        /// With no current media, both texts become empty. Text is assigned only when it differs,
        /// and the description's maximum height is recomputed from the current title height before
        /// the description text is set.
        /// </summary>
        public override void RefreshValues()
        {
            string title = string.Empty;
            string description = string.Empty;
            if (m_CurrentMedia != null)
            {
                title = m_CurrentMedia.Name;
                description = m_CurrentMedia.Description;
            }
            if (m_TitleLabel.Text != title)
                m_TitleLabel.Text = title;
            m_DescriptionPanel.MaxHeight = AppSettings.ScreenResolution.Height - m_TitleLabel.UnscaleY(m_TitleLabel.Height);
            if (m_DescriptionPanel.Text != description)
                m_DescriptionPanel.Text = description;
        }

        public override void AddControls()
        {
            Controls.Add(m_TitleLabel);
            Controls.Add(m_DescriptionPanel);
        }

        public override void InitPanelControls()
        {
            m_TitleLabel = new AdjustablePanel();
            m_DescriptionPanel = new MetadataDescriptionPanel();
        }

        public override List<TouchRC.BarManagers.BarOption> GetBarOptions()
        {
            return new List<TouchRC.BarManagers.BarOption>();
        }

        /// <summary>
        /// Back does nothing on this panel.
        /// </summary>
        public override void Back()
        {
        }

        protected override void InitControl()
        {
            // These flags are set before base.InitControl runs.
            ShowMenuButton = false;
            ShowHeader = false;
            base.InitControl();
            // m_DescriptionPanel and m_TitleLabel are created by InitPanelControls, which must
            // have run by this point.
            m_DescriptionPanel.ShowPlayButton = m_ShowPlayButton;
            // With a play button, the base height leaves BaseControlHeight plus 5 of room; without
            // one, only 5.
            if (m_ShowPlayButton)
            {
                m_DescriptionPanel.BaseHeight = AppSettings.BaseControlHeight + 5;
            }
            else
            {
                m_DescriptionPanel.BaseHeight = 5;
            }
            m_DescriptionPanel.PlayClick += new EventHandler(m_DescriptionPanel_PlayClick);

            m_TitleLabel.Visible = true;
            m_TitleLabel.LineAlignment = StringAlignment.Center;
            m_TitleLabel.Alignment = StringAlignment.Center;
            m_TitleLabel.Font = Theme.CurrentTheme.HeaderFont;
            m_TitleLabel.ForeColor = Theme.CurrentTheme.HeaderColor;
            m_TitleLabel.BackColor = Color.Black;
            m_TitleLabel.MinHeight = AppSettings.BaseControlHeight;
            m_TitleLabel.BaseHeight = 5;
            m_TitleLabel.Click += new EventHandler(m_TitleLabel_Click);
            m_TitleLabel.Text = "Unknown Title";

            m_DescriptionPanel.Text = "No Description";
        }

        void m_TitleLabel_Click(object sender, EventArgs e)
        {
            CloseMetadata();
        }


        void m_DescriptionPanel_PlayClick(object sender, EventArgs e)
        {
            // Only a MovieSummary queues files. Any other summary just closes the panel.
            if (m_CurrentMedia is MovieSummary)
            {
                MovieSummary movie = m_CurrentMedia as MovieSummary;
                // A new controller is created on each tap, aimed at MainMenuPanel.CurrentComputer.
                VmcControllerRemote controller = new VmcControllerRemote(MainMenuPanel.CurrentComputer);
                controller.SendFilesToQueue(movie.AssociatedFiles.ToArray());
            }
            CloseMetadata();
        }

        protected override void OnPaintBackground(FluidPaintEventArgs e)
        {
            base.OnPaintBackground(e);

            if (m_CurrentMedia != null)
            {
                // The backdrop is used only in landscape and when its file exists; otherwise the
                // poster is used. If neither file exists, nothing is drawn.
                if (AppSettings.CurrentOrientation == ScreenOrientation.Landscape &&
                    m_CurrentMedia.Backdrop != null &&
                    File.Exists(m_CurrentMedia.Backdrop.FullName)) 
                {
                    DrawBackgroundImage(e, m_CurrentMedia.Backdrop);
                }
                else if (m_CurrentMedia.Poster != null &&
                    File.Exists(m_CurrentMedia.Poster.FullName))
                {
                    DrawBackgroundImage(e, m_CurrentMedia.Poster);
                }
            }
        }

        /// <summary>
        /// The image file is loaded again on every paint and released once drawn.
        /// </summary>
        private void DrawBackgroundImage(FluidPaintEventArgs e, FileInfo file) 
        {
            IImagingFactory factory = ImagingFactory.GetImaging();
            IImage backImage;
            factory.CreateImageFromFile(file.FullName, out backImage);
            ImageInfo info;
            backImage.GetImageInfo(out info);
            // The destination rectangle comes from the image's own size and the control's bounds.
            e.Graphics.DrawImageAlphaChannel(backImage, GetBackgroundImageDimensions(info, e.ControlBounds));
            if (System.Runtime.InteropServices.Marshal.IsComObject(backImage))
                System.Runtime.InteropServices.Marshal.ReleaseComObject(backImage);
        }

        /// <summary>
        /// Fits the image inside the bounds while keeping its aspect ratio, then centres it;
        /// offsets are measured from (0,0), not from the position of imageBounds. For example,
        /// bounds of 240x320 and an image of 640x480 give ratios 1.5 and 2.67. The image width
        /// governs, so the height becomes 240 * 0.75 = 180 and the result is (0, 70, 240, 180).
        /// </summary>
        private Rectangle GetBackgroundImageDimensions(ImageInfo img, Rectangle imageBounds)
        {
            int width = imageBounds.Width;
            int height = imageBounds.Height;
            int x = 0; //x offset, start at zero
            int y = 0; //y offset, start at zero

            double heightRatio = (double)img.Height / height;
            double widthRatio = (double)img.Width / width;

            double ratio;
            // The side with the larger image-to-bounds ratio is the one that must shrink more, so
            // it sets the scale.
            if (heightRatio < widthRatio)
            {
                ratio = (double)img.Height / img.Width;
                height = (int)(width * ratio);
            }
            else
            {
                ratio = (double)img.Width / img.Height;
                width = (int)(height * ratio);
            }

            x += (imageBounds.Width - width) / 2;
            y += (imageBounds.Height - height) / 2;

            return new Rectangle(x, y, width, height);
        }


        public void ShowMetadata()
        {
            // The panel is shown before the text is refreshed and before the description panel
            // appears.
            Show(ShowTransition.SlideBottom);
            RefreshValues();
            m_DescriptionPanel.ShowAdjustablePanel();
        }

        public void CloseMetadata()
        {
            // Closing reverses ShowMetadata: the description panel is hidden before the panel
            // slides out.
            m_DescriptionPanel.HideAdjustablePanel();
            Close(ShowTransition.SlideBottom);
        }

    }
}
