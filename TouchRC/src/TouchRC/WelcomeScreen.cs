/*
 * Fixed-layout first-run panel: InitControl builds a title, a block of instructions and a Start
 * button on a 240 by 300 canvas. Clicking the button closes the panel and then raises Continue so
 * the host can move on. OnSizeChanged keeps the button horizontally centred when the panel is
 * resized.
 */
using System;
using Fluid.Controls;
using Fluid.Containers;
using System.Drawing;
using System.Windows.Forms;

namespace TouchRC
{
    public class WelcomeScreen : FluidPanel
    {
        /// <summary>
        /// Initialised here so the field is never null, even before InitControl replaces it with
        /// the configured button.
        /// </summary>
        private FluidButton okBtn = new FluidButton();
        public event EventHandler Continue;

        protected override void InitControl()
        {
            base.InitControl();
            // Vertical layout: title 0–40, text 40–260, button 260–292, leaving 8 pixels spare at
            // the bottom of the 300.
            Bounds = new Rectangle(0, 0, 240, 300);
            BackColor = Color.LightSteelBlue;
            GradientFill = true;
            GradientFillOffset = 30;
            ForeColor = Color.White;

            FluidLabel title = new FluidLabel("Welcome", 0, 0, 240, 40);
            title.ShadowColor = Color.Black;
            title.ForeColor = Color.White;
            title.Alignment = StringAlignment.Center;
            title.LineAlignment = StringAlignment.Center;
            title.Font = new Font(FontFamily.GenericSansSerif, 12.0F, FontStyle.Bold);
            title.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            Controls.Add(title);

            string welcomeText = "This is the first time you started PasswordSafe and an empty database named passwords.pws is automatically generated in the 'MyDevice' folder of your Windows Mobile.\n\n" +
                                 "As next step, in the Login Screen, you need to give your database a password by tapping the 'Change Password' button.\n" +
                                 "Notice that your current password is empty.\n\n" +
                                 "You should backup your database from time to time. If you remove your password.xml, this welcome screen comes again to create a new database.\n\n" +
                                 "If you don't choose a password, your database is readable as xml file.\n";

            FluidLabel welcome = new FluidLabel(welcomeText, 3, 40, 234, 220);
            welcome.ForeColor = Color.Black;
            welcome.Font = new Font(FontFamily.GenericSansSerif, 8.0F, FontStyle.Regular);
            welcome.Alignment = StringAlignment.Near;
            welcome.LineAlignment = StringAlignment.Near;
            welcome.Format.FormatFlags = 0;
            welcome.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            Controls.Add(welcome);

            // Left 70 centres the 100-wide button in 240: (240 - 100) / 2 = 70, the same formula
            // OnSizeChanged applies.
            okBtn = new FluidButton("Start", 70, 260, 100, 32);
            okBtn.BackColor = Color.LightSlateGray;
            okBtn.Click += new EventHandler(okBtn_Click);
            okBtn.ForeColor = Color.White;
            // Anchored to the bottom so it follows the lower edge on resize; horizontal centring
            // comes from OnSizeChanged rather than from the anchor.
            okBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            Controls.Add(okBtn);
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Close runs before Continue is raised, so handlers see the panel already closed; the
            // null check skips raising when nobody has subscribed.
            Close();
            if (Continue != null)
                Continue(this, e);
        }

        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            okBtn.Left = (Width - okBtn.Width) / 2;

        }


    }
}
