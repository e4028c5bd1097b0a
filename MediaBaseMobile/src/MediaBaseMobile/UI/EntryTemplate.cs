/*
 * Draws one entry row: a small cover thumbnail at the top left, the entry title in bold, and a
 * small right-aligned secondary line at the bottom. The secondary text depends on the entry's
 * exact type. OnBindValue fills these for each bound entry, building the thumbnail from the
 * entry's ProductImageSmall bytes or falling back to a built-in no-cover image. OnItemUpdate
 * recolours the secondary line by comparing the row with the parent EntryListBox's selection.
 */
using Fluid.Controls;
using System.Drawing;
using MediaBase.BusinessObjects;
using System.IO;
using System.Windows.Forms;

namespace MediaBaseMobile.UI
{
    public class EntryTemplate : FluidTemplate
    {
        private FluidButton picture;
        private FluidLabel nameLabel, secondaryLabel;
        

        protected override void InitControl()
        {
            base.InitControl();
            
            this.Bounds = new Rectangle(0, 0, 240, 64);

            FluidPanel panel = new FluidPanel();
            
            picture = new FluidButton("", 3, 3, 25, 25);
            picture.ForeColor = Color.Transparent;
            picture.BackColor = Color.Transparent;
            picture.ShadowColor = Color.Transparent;
            picture.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            
            this.Controls.Add(panel);
            this.Controls.Add(picture);
            
            

            nameLabel = new FluidLabel("", 33, 0, 228, 61);
            nameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            nameLabel.LineAlignment = StringAlignment.Center;
            nameLabel.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            
            this.Controls.Add(nameLabel);

            secondaryLabel = new FluidLabel("", 8, 50, 224, 12);
            secondaryLabel.LineAlignment = StringAlignment.Far;
            secondaryLabel.Alignment = StringAlignment.Far;
            secondaryLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            secondaryLabel.Font = new Font(FontFamily.GenericSansSerif, 6, FontStyle.Regular);
            secondaryLabel.ForeColor = MediaBaseMobile.UI.Theme.Current.ListSecondaryForeColor;

            
            this.Controls.Add(secondaryLabel);

        }

        protected override void OnBindValue(object value)
        {
            EntryBase entry = value as EntryBase;
                       
            if (entry != null)
            {
                nameLabel.Text = entry.Title;
                secondaryLabel.Text = GetSecondaryText(entry);
                // Every bind makes a new image, so the one shown before is released once replaced.
                Image oldImage = picture.Image;
                
                if (entry.ProductImageSmall != null)
                {
                    // ProductImageSmall holds encoded image bytes, which are decoded here into a
                    // new Bitmap for this row.
                    MemoryStream ms = new MemoryStream(entry.ProductImageSmall);

                    picture.Image = new Bitmap(ms);
                }
                else
                {
                    picture.Image = MediaBaseMobile.Properties.Resources.nocoverSmall;
                }
                if (oldImage != null) oldImage.Dispose();
                
                
             }
            else
            {
                // A value that is not an EntryBase clears both texts but leaves the previous
                // picture in place.
                nameLabel.Text = "";
                secondaryLabel.Text = "";
            }

        }

        private string GetSecondaryText(EntryBase entry)
        {
            try
            {
                // Types are compared exactly, so a subclass of Game, Music or Book falls through
                // to the empty-string case. For Game, the key read is one that
                // Game.CreateDataContainer always creates.
                if (entry.GetType() == typeof(Game)) return (string)entry.DataContainer["DataSystem"];
                else if (entry.GetType() == typeof(Music)) return (string)entry.DataContainer["DataArtist"];
                else if (entry.GetType() == typeof(Book)) return (string)entry.DataContainer["DataAuthor"];
                else return string.Empty;
            }
            catch
            {
                // Any failure in the lookup or the string cast, such as a missing key or a
                // non-string value, gives an empty secondary line instead of an exception.
                return string.Empty;
                        }
                        
        }

        protected override void OnItemUpdate(object value)
        {
            EntryListBox listBox = this.Parent as EntryListBox;
            // Only the secondary line changes colour with selection; the title keeps its colour
            // here.
            secondaryLabel.ForeColor = (listBox.SelectedItemIndex == this.ItemIndex) ? 
                Theme.Current.ListSecondarySelectedForeColor : Theme.Current.ListSecondaryForeColor;
        }

    }
}
