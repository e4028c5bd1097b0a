/*
 * Builds a strip of four flat image buttons tagged with commands A to D and lays them out in one
 * row or one column depending on the panel's shape. InitControl creates and styles the buttons,
 * keeps them both in named fields and in one array, and subscribes to the list builder's
 * ModifiedChanged so two button images are reassigned when it fires. OnSizeChanged moves the same
 * four buttons using scaled design sizes, and does nothing until InitControl has created them.
 */
using System;
using Fluid.Controls;
using System.Drawing;
using System.Windows.Forms;
using MediaBaseMobile.Properties;

namespace MediaBaseMobile.UI
{
    public class ButtonPanel :FluidPanel
    {
        

        /// <summary>
        /// Design sizes before scaling; OnSizeChanged scales them when laying out.
        /// </summary>
        public const int ButtonWidth = 36;
        public const int ButtonHeight = 36;
        private const int ButtonTop = 8;
        private const int Space = 20;

        /// <summary>
        /// Holds the same four references as the named fields, in left-to-right order, so each loop
        /// over it reaches every button.
        /// </summary>
        private FluidButton[] buttons = new FluidButton[4];
        private FluidButton searchButton;
        private FluidButton infoButton;
        private FluidButton exitButton;
        private FluidButton openButton;
        
        protected override void InitControl()
        {
            // Read once and used for both the panel colours and the shared button colour below.
            Theme currentTheme = Theme.Current;
            
            base.InitControl();

            // The buttons do not exist yet here, so any resize raised by this assignment stops at
            // the null check in OnSizeChanged.
            this.Bounds = new Rectangle(0, 0, 240, 40);
            this.BackColor = currentTheme.ButtonsBackColor;
            this.GradientFill = currentTheme.ButtonsGradianted;
            this.GradientFillOffset = 25;

           
            // Row layout x = 20 + 56 * i gives 20, 76, 132 and 188; the last button ends at 224,
            // inside the 240 width.
            buttons[0] = searchButton = new FluidButton("", Space, ButtonTop, ButtonWidth, ButtonHeight);
            buttons[1] = infoButton = new FluidButton("", Space + (Space + ButtonWidth), ButtonTop, ButtonWidth, ButtonHeight);
            buttons[2] = exitButton = new FluidButton("", Space + (Space + ButtonWidth) * 2, ButtonTop, ButtonWidth, ButtonHeight);
            buttons[3] = openButton = new FluidButton("", Space + (Space + ButtonWidth) * 3, ButtonTop, ButtonWidth, ButtonHeight);

            buttons[0].Image = Resources.searchd;
            buttons[1].Image = Resources.info;
            buttons[2].Image = Resources.saved;
            buttons[3].Image = Resources.open;

            // Command letters follow the left-to-right order of the buttons.
            searchButton.Command = "A";
            infoButton.Command = "B";
            exitButton.Command = "C";
            openButton.Command = "D";

                        
            Color buttonColor = currentTheme.ButtonsButtonBackColor;

            foreach (FluidButton button in buttons)
            {
                // With no anchor, placement comes only from the explicit bounds that OnSizeChanged
                // sets on each resize.
                button.Anchor = AnchorStyles.None;
                button.Shape = ButtonShape.Flat;
                button.BackColor = buttonColor;
                button.ForeColor = Color.White;
            }
            
            this.Controls.Add(searchButton);
            this.Controls.Add(infoButton);
            this.Controls.Add(exitButton);
            this.Controls.Add(openButton);

            // Subscribed only after the buttons are created, because the handler writes to
            // exitButton and infoButton.
            ListBuilder.Instance.ModifiedChanged += new EventHandler(Instance_ModifiedChanged);

            // Runs after the array is filled, since it styles every element and a null slot would
            // throw.
            MakeButtonsGlowing();
        }

        private void MakeButtonsGlowing()
        {
            
            foreach (FluidButton btn in buttons)
            {
                btn.PressedBackColor = Color.DarkBlue;

                
            }
        }

        private void Instance_ModifiedChanged(object sender, EventArgs e)
        {
            // Reads Modified again on every event, so the image follows the builder's current
            // state.
            exitButton.Image = (ListBuilder.Instance.Modified) ? Resources.saved : Resources.saved;
            infoButton.Image = (ListBuilder.Instance.Modified) ? Resources.info : Resources.info;
        }

        /// <summary>
        /// Returns the internal array itself, so callers see and can change the live buttons in
        /// search, info, exit, open order.
        /// </summary>
        public FluidButton[] Buttons
        {
            get { return buttons; }
        }


        /// <summary>
        /// Returns early until InitControl has created the buttons.
        /// </summary>
        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);

            // Make layout based on orentation
            if (searchButton == null) return;

            // Width scales horizontally and height vertically, so the buttons stay the design size
            // relative to the display in both layouts.
            int width = this.ScaleX(ButtonWidth);
            int height = this.ScaleY(ButtonHeight);

            int top = this.ScaleY(ButtonTop);
            // Wider than tall lays the buttons out in one row. Otherwise they form one column at x
            // 20 with y = 8 + 44 * i, giving 8, 52, 96 and 140 before scaling.
            if (this.Width > this.Height)
            {
                int space = this.ScaleX(Space);

                searchButton.Bounds = new Rectangle(space, top, width, height);
                infoButton.Bounds = new Rectangle(space + (space + width), top, width, height);
                exitButton.Bounds = new Rectangle(space + (space + width) * 2, top, width, height);
                openButton.Bounds = new Rectangle(space + (space + width) * 3, top, width, height);
                
            }
            else
            {
                // In the column the gap is scaled vertically, though here it only sets the left
                // margin.
                int space = this.ScaleY(Space);

                searchButton.Bounds = new Rectangle(space, top, width, height);
                // Here the scaled top margin doubles as the vertical gap between buttons, so rows
                // step by top plus height.
                infoButton.Bounds = new Rectangle(space, top + (top + height), width, height);
                exitButton.Bounds = new Rectangle(space, top + (top + height) * 2, width, height);
                openButton.Bounds = new Rectangle(space, top + (top + height) * 3, width, height);
            }

        }
        
    }
}
