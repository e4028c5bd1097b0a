using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;
using TouchRC.Logic;
using TouchRC.MetadataCaching;
using TouchRC.Themes;

namespace TouchRC.Templates
{
    /// <summary>
    /// Row template for a media entry: its Name in one label across the row.
    /// </summary>
    public class MetadataTemplate : TransparentTemplate
    {
        FluidLabel m_NameLabel;

        protected override void InitControl()
        {
            base.InitControl();
            // Sized like a row of MetadataListBox, 80% of the screen wide, so the anchored label
            // follows when the list sizes the template.
            int height = AppSettings.BaseControlHeight + (AppSettings.BaseControlHeight / 8);
            int width = AppSettings.ScreenResolution.Width - (int)(AppSettings.ScreenResolution.Width * 0.2);
            int border = AppSettings.ButtonDimensions / 8;
            Bounds = new Rectangle(0, 0, ScaleX(width), ScaleY(height));

            m_NameLabel = new FluidLabel(string.Empty, ScaleX(border), 0, ScaleX(width - 2 * border), ScaleY(height));
            m_NameLabel.LineAlignment = StringAlignment.Center;
            m_NameLabel.Font = Theme.CurrentTheme.StandardFont;
            m_NameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(m_NameLabel);
        }

        protected override void OnItemUpdate(object value)
        {
            base.OnItemUpdate(value);
            IMediaName media = value as IMediaName;
            m_NameLabel.Text = media != null ? media.Name : string.Empty;
        }
    }
}
