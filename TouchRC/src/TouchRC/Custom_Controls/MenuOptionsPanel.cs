/*
 * Builds one round MenuButton per menu option and lays the buttons out in a panel. The constructor
 * creates the buttons and adds each to both m_Options and the panel's Controls. SetPositions then
 * places them once the panel has a size. Layout math is done in unscaled units and scaled only
 * when Bounds are assigned. Two options or fewer share one vertically centred row, and more than
 * two use a top row and a bottom row.
 */
using System;
using System.Collections.Generic;
using Fluid;
using Fluid.Controls;
using Microsoft.Drawing;
using System.Drawing;

using TouchRC.Logic;
using TouchRC.Classes;

namespace TouchRC.Custom_Controls
{
    public class MenuOptionsPanel : FluidPanel
    {
        #region fields
        /// <summary>
        /// Kept in insertion order; SetPositions uses each button's index in this list to pick its
        /// column and row.
        /// </summary>
        private List<MenuButton> m_Options = new List<MenuButton>();
        #endregion

        #region constructor
        public MenuOptionsPanel() : base() { }

        public MenuOptionsPanel(List<MainMenuOption> options)
            : base()
        {
            foreach (MainMenuOption currentOption in options)
            {
                MenuButton menuButton = new MenuButton(currentOption.Option);
                menuButton.BackColor = Color.Empty;
                menuButton.Image = currentOption.Image;
                menuButton.Visible = true;
                m_Options.Add(menuButton);
                this.Controls.Add(menuButton);
            }

        }
        #endregion

        #region init
        protected override void InitControl()
        {
            this.BackColor = Color.Blue;
            
            base.InitControl();
        }
        #endregion

        #region public methods
        public void SetPositions()
        {
            int width = UnscaleX(this.Width);
            int height = UnscaleY(this.Height);

            int topPaddingAdjust = 0;

            if (AppSettings.CurrentOrientation == TouchRC.Classes.ScreenOrientation.Landscape)
            {
                Rectangle panelBounds = this.Bounds;
                // In landscape every row is lifted by half the panel's unscaled top offset, e.g. a
                // panel at Y 40 moves each row up by 20.
                topPaddingAdjust = UnscaleY(panelBounds.Y) / 2;
            }

            bool hasTwoRows = m_Options.Count > 2;

            int buttonDiameter = AppSettings.ButtonDimensions * 2;

            int buttonPadding = 10;

            int middlePosition = (width - buttonDiameter) / 2;

            int column1 = buttonPadding;
            int column2 = width - (buttonDiameter + buttonPadding);

            int topOfFirstRow = buttonPadding - topPaddingAdjust;

            int topOfSecondRow = height - (buttonDiameter + buttonPadding) - topPaddingAdjust;

            int topRowOption = ((height - buttonDiameter) / 2) - topPaddingAdjust;

            int positionCount = 0;


            foreach (MenuButton currentOption in m_Options)
            {
                int positionOnX = 0,
                    positionOnY = 0;

                // Even indexes go left and odd ones right, except that a last button at an even
                // index is centred: with 3 options, index 0 is left, 1 is right and 2 is centred
                // on the second row; with 4, indexes 2 and 3 fill the second row left and right.
                if ((positionCount + 1 == m_Options.Count) && (positionCount % 2 == 0))
                    positionOnX = middlePosition;
                else if (positionCount % 2 == 0)
                    positionOnX = column1;
                else
                    positionOnX = column2;

                // Indexes 0 and 1 take the top row and every later index goes to the bottom row.
                if (hasTwoRows)
                {
                    if (positionCount < 2)
                        positionOnY = topOfFirstRow;
                    else
                        positionOnY = topOfSecondRow;
                }
                else
                {
                    positionOnY = topRowOption;
                }

                positionOnX = ScaleX(positionOnX);
                positionOnY = ScaleY(positionOnY);
                int scaledDiameter = ScaleX(buttonDiameter);

                currentOption.Bounds = new Rectangle(positionOnX, positionOnY, scaledDiameter, scaledDiameter);
                positionCount++;
            }
        }
        #endregion
    }
}
