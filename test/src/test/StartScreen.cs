/*
 * Shows a notice screen with a heading, an info text, a continue button and a round flag button
 * that toggles the UI between de-de and en-us. InitControl creates the controls with empty texts
 * and then fills them through ChangeLanguage. The flag button calls ChangeLanguage again after
 * switching culture and saving the choice to Config.instance. The flag images are loaded once from
 * embedded resources and shared by all instances. The continue button raises Continue for the
 * owner and then closes the panel.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Fluid.Controls;
using System.IO;

namespace test
{
    class StartScreen : FluidPanel
    {
        private FluidButton okBtn = new FluidButton();
        private FluidLabel h1;
        private FluidLabel infoLabel;
        private FluidButton btnLng;

        #region Life Cycle
        protected override void InitControl()
        {
            base.InitControl();

            EnableDoubleBuffer = true;

            // Assigns the static Theme.Current, so the change reaches beyond this panel.
            Theme.Current = new DefaultTheme();

            // set up basic panel properties
            this.Bounds = new Rectangle(0, 0, 240, 300);
            this.BackColor = Color.LightSteelBlue;
            this.GradientFill = true;
            this.GradientFillOffset = 30;
            this.ForeColor = Color.White;

            // 1.heading
            h1 = new FluidLabel(  "", 0, 0, 240, 40);
            h1.ShadowColor = Color.Black;
            h1.ForeColor = Color.White;
            h1.Alignment = StringAlignment.Center;
            h1.LineAlignment = StringAlignment.Center;
            h1.Font = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold);
            h1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(h1);

            // 3.info
            infoLabel = new FluidLabel("", 3, 40, 234, 220);
            infoLabel.ForeColor = Color.Black;
            infoLabel.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Regular);
            infoLabel.Alignment = StringAlignment.Near;
            infoLabel.LineAlignment = StringAlignment.Near;
            // Clearing all StringFormatFlags leaves NoWrap off, so the long info text can wrap
            // within the label's width.
            infoLabel.Format.FormatFlags = 0;
            infoLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(infoLabel);

            // 4.OK button
            okBtn = new FluidButton("", 70,260,100, 32);
            okBtn.Click += okBtn_Click;
            okBtn.ForeColor = Color.White;
            okBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Controls.Add(okBtn);

            // 4.Button anderssprachige Starter
            btnLng = new FluidButton("", 208, 260, 30,30);
            // The button shows the flag of the language it switches to: under a de UI culture it
            // shows the en image, otherwise the de image. Only the first two letters of the
            // culture name are compared, so de-AT or de-CH also count as de.
            if(System.Globalization.CultureInfo.CurrentUICulture.Name.Substring(0, 2).ToLower() == "de") btnLng.Image = ImageEnGif;
            else btnLng.Image = ImageDeGif;
            btnLng.Click += new EventHandler(btnLng_Click);
            btnLng.ForeColor = Color.Empty;
            btnLng.BackColor = Color.Empty;
            btnLng.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnLng.Shape = ButtonShape.Ellipse;
            this.Controls.Add(btnLng);

            ChangeLanguage();
        }
        #endregion
        #region Functions
        /// <summary>
        /// Reloads every visible text from Language; it must run after each culture change because
        /// the controls keep whatever text they were given.
        /// </summary>
        void ChangeLanguage()
        {
            h1.Text = Language.GetString("Achtung");
            okBtn.Text = Language.GetString("Weiter");
            infoLabel.Text = Language.GetMultilineString("InfoText");
        }

        #endregion
  
        #region Button Handlers
        /// <summary>
        /// The current image decides which language to switch to. The comparison is by reference
        /// and works because each property returns one cached Bitmap. The new culture is also saved
        /// through Config.instance.Write, so the choice persists.
        /// </summary>
        void btnLng_Click(object sender, EventArgs e)
        {
            if (btnLng.Image == ImageDeGif)
            {
                btnLng.Image = StartScreen.ImageEnGif;
                Language.SetDefaultUICulture(new CultureInfo("de-de"));
                Config.instance.language = "de-de";
                Config.instance.Write();
            }
            else
            {
                btnLng.Image = StartScreen.ImageDeGif;
                Language.SetDefaultUICulture(new CultureInfo("en-us"));
                Config.instance.language = "en-us";
                Config.instance.Write();
            }
            ChangeLanguage();
        }

        /// <summary>
        /// Created from the embedded resource on first access and then reused by every caller.
        /// </summary>
        static Image _ImageDeGif = null;
        public static Image ImageDeGif
        {
            get
            {
                if (_ImageDeGif == null)
                {
                    System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                    Stream strm_img = asm.GetManifestResourceStream("test.Resourcen.de.gif");
                    _ImageDeGif = new Bitmap(strm_img);
                }
                return _ImageDeGif;
            }
        }
        static Image _ImageEnGif = null;
        public static Image ImageEnGif
        {
            get
            {
                if (_ImageEnGif == null)
                {
                    System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                    Stream strm_img = asm.GetManifestResourceStream("test.Resourcen.en.gif");
                    _ImageEnGif = new Bitmap(strm_img);
                }
                return _ImageEnGif;
            }
        }

        /// <summary>
        /// Raises Continue before closing, so subscribers run while the panel is still open; the
        /// null check skips the call when nothing subscribed.
        /// </summary>
        void okBtn_Click(object sender, EventArgs e)
        {
            if (Continue != null)
                Continue(this, e);

            Close();
        }
        #endregion

        public event EventHandler Continue;

        /// <summary>
        /// Example: with the panel 240 wide and the 100-wide button, Left becomes (240 - 100) / 2 =
        /// 70, the x position the button was created with.
        /// </summary>
        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);

            // move Continue button to center
            // Keeps the Continue button horizontally centred after a resize; its anchor alone
            // would not do this.
            okBtn.Left = (Width - okBtn.Width) / 2;
        }
    }
}
