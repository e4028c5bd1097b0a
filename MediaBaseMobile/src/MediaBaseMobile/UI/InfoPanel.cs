namespace MediaBaseMobile.UI
{
    using System;
    using Fluid.Controls;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A info Panel.
    /// </summary>
    public class InfoPanel : FluidPanel
    {
        #region Fields

        private FluidTextBox textBox;

        /// <summary>
        /// The field initializer means okBtn already holds a button if a size change reaches
        /// OnSizeChanged before InitControl replaces it.
        /// </summary>
        private FluidButton okBtn = new FluidButton();

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the control.
        /// </summary>
        protected override void InitControl()
        {
            // The base panel is initialized before this method sets its own bounds and adds
            // controls.
            base.InitControl();

            this.Bounds = new Rectangle(0, 0, 240, 120);
            this.BackColor = Color.LightSteelBlue;
            this.GradientFill = true;
            this.GradientFillOffset = 30;
            this.ForeColor = Color.White;

            FluidLabel titleLabel = new FluidLabel("MediaBase Mobile", 0, 0, 240, 25);
            titleLabel.ShadowColor = Color.Black;
            titleLabel.ForeColor = Color.White;
            titleLabel.Alignment = StringAlignment.Center;
            titleLabel.LineAlignment = StringAlignment.Center;
            titleLabel.Font = new Font(FontFamily.GenericSansSerif, 12.0f, FontStyle.Bold);
            titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            this.Controls.Add(titleLabel);


            string copyrightText = "(c) 2011 Sample Studio UG (haftungsbeschränkt)";

            FluidLabel copyrightLabel = new FluidLabel(copyrightText, 3, 25, 234, 28);
            copyrightLabel.ForeColor = Color.Black;
            copyrightLabel.Font = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Bold);
            copyrightLabel.Alignment = StringAlignment.Near;
            copyrightLabel.LineAlignment = StringAlignment.Near;
            // Setting the flags to zero turns off every StringFormatFlags option, including
            // NoWrap. This lets longer text wrap within the label's 28-pixel height.
            copyrightLabel.Format.FormatFlags = 0;
            copyrightLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.Add(copyrightLabel);

            string authorText = "Programmed by Jane Doe";

            FluidLabel authorLabel = new FluidLabel(authorText, 3, 53, 234, 24);
            authorLabel.ForeColor = Color.Black;
            authorLabel.Font = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Regular);
            authorLabel.Alignment = StringAlignment.Near;
            authorLabel.LineAlignment = StringAlignment.Near;
            authorLabel.Format.FormatFlags = 0;
            authorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.Add(authorLabel);

            // This replaces the button made by the field initializer. It is 234 pixels wide, with
            // a 3-pixel margin on each side at the default width of 240.
            okBtn = new FluidButton("Close", 3, 78, 234, 32);
            okBtn.BackColor = Color.LightSlateGray;
            okBtn.Click += okBtn_Click;
            okBtn.ForeColor = Color.White;
            // The anchor keeps the button at the bottom, and OnSizeChanged recalculates its
            // horizontal position.
            okBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Controls.Add(okBtn);

            this.AnimationCompleted += this.InfoPanel_AnimationCompleted;
        }

        private void InfoPanel_AnimationCompleted(object sender, EventArgs e)
        {
        }

        void okBtn_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Sizes have been changed.
        /// </summary>
        /// <param name="oldSize">
        /// The old size.
        /// </param>
        /// <param name="newSize">
        /// The new size.
        /// </param>
        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            // The button is centered using (Width − button width) / 2. At a width of 240 this
            // gives (240−234)/2 = 3, and at a width of 320 it gives (320−234)/2 = 43.
            okBtn.Left = (this.Width - okBtn.Width) / 2;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when continuing.
        /// </summary>
        public event EventHandler Continue;

        #endregion
    }
}
