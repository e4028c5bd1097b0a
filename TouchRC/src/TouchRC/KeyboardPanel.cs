/*
 * Full-screen remote-control keypad made of a grid of RemoteControlButtons plus one double-size
 * green button, shared through a static instance and slid on and off screen. InitControl creates
 * the empty button list and the green button, InitPanelControls fills the list, AddControls puts
 * the visible buttons into Controls, and SetControlPositions lays out the grid for an orientation.
 * Each button carries one slot number for landscape and one for portrait, and the layout sorts by
 * the number for the current orientation, then flows buttons left to right into rows. Skip entries
 * take grid slots but are never added as controls, so their cells stay empty.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Fluid;
using Fluid.Controls;

using TouchRC.Custom_Controls;
using TouchRC.Classes;
using TouchRC.Logic;
using TouchRC.BarManagers;


namespace TouchRC
{
    public class KeyboardPanel : FluidPanelBase
    {
        #region fields
        private List<RemoteControlButton> m_Buttons;
        private RemoteControlButton m_GreenButton;
        /// <summary>
        /// Guards ShowKeyboard and HideKeyboard so repeated calls neither restart the slide nor
        /// close the panel twice.
        /// </summary>
        private bool m_IsAlreadyVisible = false;
        /// <summary>
        /// Set by SetControlPositions; ShowKeyboard compares it with the current orientation to
        /// tell whether this panel was laid out for a different orientation.
        /// </summary>
        private TouchRC.Classes.ScreenOrientation m_CurrentlyDisplayedOrientation = TouchRC.Classes.ScreenOrientation.Landscape;
        /// <summary>
        /// Shared panel returned by Instance; InitControl also points it at whichever panel was
        /// initialised most recently.
        /// </summary>
        private static KeyboardPanel m_Instance;
        #endregion

        #region constructor/destructor
        public KeyboardPanel()
        {
            this.EnableRemoteControlGesture = false;
        }
        #endregion

        #region public properties/methods
        public void ShowKeyboard()
        {
            if (!m_IsAlreadyVisible)
            {
                m_IsAlreadyVisible = true;

                // When the device has turned since this panel was laid out, a fresh panel replaces
                // the static instance and is shown instead of this one.
                if (AppSettings.CurrentOrientation != m_CurrentlyDisplayedOrientation)
                {
                    KeyboardPanel.m_Instance = new KeyboardPanel();
                    KeyboardPanel.m_Instance.ShowKeyboard();
                }
                else
                    this.Show(Fluid.Controls.ShowTransition.Slide);
            }
        }

        public void HideKeyboard()
        {
            if (m_IsAlreadyVisible)
            {
                // Cleared before closing so a repeated call does nothing and a later ShowKeyboard
                // shows the panel again.
                m_IsAlreadyVisible = false;
                Close(ShowTransition.SlideOff);
            }
        }

        public static KeyboardPanel Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new KeyboardPanel();

                return m_Instance;
            }
        }
        #endregion

        #region implemented abstract members of FluidPanelBase
        protected override void InitControl()
        {
            this.OriginalLeft = 0;
            this.OriginalTop = 0;
            this.ShowHeader = false;
            this.ShowMenuButton = false;

            m_Instance = this;

            // ShowKeyboard's sibling InitPanelControls adds to this list, so it is created here
            // before base.InitControl runs.
            m_Buttons = new List<RemoteControlButton>();

            m_GreenButton = new RemoteControlButton(RemoteCommands.GoToPlaces.Start,
                ImageFactory.GetMediaImage(MediaIcons.GreenButton));

            base.InitControl();
        }

        public override void SetControlPositions(Classes.ScreenOrientation screenOrientation)
        {
            this.m_CurrentlyDisplayedOrientation = screenOrientation;

            List<RemoteControlButton> buttons;

            int topPadding,
                leftPadding,
                width,
                height,
                buttonWidth, buttonPadding;

            buttonPadding = 5;

            // Grid and button sizes are in unscaled units; the grid is width wide and height tall
            // in landscape, and the two are swapped in portrait.
            if (AppSettings.IsWidescreen == true)
            {
                height = 220;
                width = 355;
                buttonWidth = 40;
            }
            else
            {
                buttonWidth = 35;

                height = 200;
                width = 320;
            }

            // The green button is square with twice a normal button's side, e.g. 80 units on
            // widescreen.
            int specialButtonWidth = buttonWidth * 2;

            int railPos;
            double specialButtonLeftPadding;
            int specialButtonTopPadding;

            if (screenOrientation == TouchRC.Classes.ScreenOrientation.Landscape)
            {
                buttons = m_Buttons.OrderBy(x => x.LandscapePos).ToList();
                // Centres the grid on the screen, e.g. a 480-wide screen and a 355-wide grid give
                // a left padding of 62.
                leftPadding = (AppSettings.ScreenResolution.Width - width) / 2;
                topPadding = (AppSettings.ScreenResolution.Height - height) / 2;
                // railPos is the grid's right edge, and a button that would pass it starts a new
                // row. Widescreen landscape fits 8 buttons per row (left offsets 0, 45 … 315, and
                // 315 + 40 = 355), and so does the 320/35 layout. In portrait the 220 or 200 limit
                // fits 5 per row.
                railPos = width + leftPadding;

                // Green button offsets from the grid origin: widescreen landscape gives x 157.5
                // (cast to 157) and y 90, the top of the third row; widescreen portrait gives x
                // 67.5 and y 225, the top of the sixth row.
                specialButtonLeftPadding = leftPadding + 4.5 * buttonWidth + 3.5 * buttonPadding - buttonWidth;
                specialButtonTopPadding = topPadding + 3 * buttonWidth + 2 * buttonPadding - buttonWidth;
            }
            else
            {
                buttons = m_Buttons.OrderBy(x => x.PortraitPos).ToList();
                leftPadding = (AppSettings.ScreenResolution.Width - height) / 2;
                railPos = height + leftPadding;
                topPadding = (AppSettings.ScreenResolution.Height - width) / 2;
                m_GreenButton.Bounds = new Rectangle();

                specialButtonLeftPadding = leftPadding + 2.5 * buttonWidth + 1.5 * buttonPadding - buttonWidth;
                specialButtonTopPadding = topPadding + 6 * buttonWidth + 5 * buttonPadding - buttonWidth;
            }

            ////// SPECIAL BUTTON
            this.m_GreenButton.Bounds = new Rectangle(this.m_GreenButton.ScaleX((int)specialButtonLeftPadding), this.m_GreenButton.ScaleY(specialButtonTopPadding),
                this.m_GreenButton.ScaleX(specialButtonWidth), this.m_GreenButton.ScaleY(specialButtonWidth));

            // Every button, Skip entries included, advances the cursor, so each placeholder leaves
            // an empty cell in the grid.
            int xPos = leftPadding,
                yPos = topPadding;

            foreach (RemoteControlButton currentButton in buttons)
            {
                if ((xPos + buttonWidth) > railPos)
                {
                    xPos = leftPadding;
                    yPos = yPos + buttonWidth + buttonPadding;
                }

                currentButton.Bounds = new Rectangle(currentButton.ScaleX(xPos), currentButton.ScaleY(yPos), currentButton.ScaleX(buttonWidth), currentButton.ScaleY(buttonWidth));
                xPos = xPos + buttonWidth + buttonPadding;
            }
        }

        public override void RefreshValues()
        {
        }


        public override void AddControls()
        {
            this.Controls.Add(this.m_GreenButton);
            foreach (RemoteControlButton currentButton in m_Buttons)
            {
                // Skip placeholders stay out of Controls; they only reserve layout cells.
                if (!(currentButton.Enum is Skip))
                {
                    this.Controls.Add(currentButton);
                }
            }
        }
        #endregion

        public override void InitPanelControls()
        {
            // One Skip object is shared by every placeholder entry; AddControls recognises
            // placeholders by type, so sharing the object has no effect on the result.
            Skip skip = new Skip();
            
            // Across all forty entries, each of the two slot numbers runs 0 to 39 with each value
            // used once, so both sorted orders fill the whole grid. The close button has slot 0 in
            // both orientations and so lands in the top-left cell.
            m_Buttons.Add(new RemoteControlButton(TouchRC.Custom_Controls.RemoteControlSpecial.RemoveRemote, ImageFactory.GetMediaImage(MediaIcons.close), 0, 0));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.GoToPlaces.MyVideos,ImageFactory.GetMenuOptionImage(Classes.MenuItemOption.VideoLibrary), 1, 24));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.GoToPlaces.LiveTV, ImageFactory.GetMenuOptionImage(Classes.MenuItemOption.TvLive), 2, 16));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.GoToPlaces.TVGuide, ImageFactory.GetMenuOptionImage(Classes.MenuItemOption.TvGuide), 3, 17));
            m_Buttons.Add(new RemoteControlButton(skip, 4, 4 )); 

            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Back, ImageFactory.GetMediaImage(MediaIcons.back), 5, 1));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Up, ImageFactory.GetMediaImage(MediaIcons.arrow_up), 6, 2));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Info, ImageFactory.GetMediaImage(MediaIcons.info), 7, 3));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.VolumeOptions.Mute, ImageFactory.GetMediaImage(MediaIcons.mute), 8, 5));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.GoToPlaces.MyPictures, ImageFactory.GetMenuOptionImage(Classes.MenuItemOption.PictureLibrary), 9, 23)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.GoToPlaces.RecordedTV, ImageFactory.GetMenuOptionImage(Classes.MenuItemOption.TvRecorded), 10, 18)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Dvdmenu, ImageFactory.GetMenuOptionImage(Classes.MenuItemOption.DVD), 11, 19)); 
            m_Buttons.Add(new RemoteControlButton(skip, 12, 11)); 

            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Left, ImageFactory.GetMediaImage(MediaIcons.arrow_left), 13, 6));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Ok, ImageFactory.GetMediaImage(MediaIcons.ok), 14, 7));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Right, ImageFactory.GetMediaImage(MediaIcons.arrow_right), 15, 8));

            m_Buttons.Add(new RemoteControlButton(RemoteCommands.VolumeOptions.Up, ImageFactory.GetMediaImage(MediaIcons.vol_up), 16, 10));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Ch_Plus, ImageFactory.GetMediaImage(MediaIcons.ch_up), 17, 9)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.GoToPlaces.MyMusic, ImageFactory.GetMenuOptionImage(Classes.MenuItemOption.MusicLibrary), 18, 21)); 
            m_Buttons.Add(new RemoteControlButton(skip, 19, 13)); 
            m_Buttons.Add(new RemoteControlButton(skip, 20, 20)); 
            m_Buttons.Add(new RemoteControlButton(skip, 21,26));

            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Down, ImageFactory.GetMediaImage(MediaIcons.arrow_down), 22, 12));
            m_Buttons.Add(new RemoteControlButton(skip, 23, 27));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.VolumeOptions.Down, ImageFactory.GetMediaImage(MediaIcons.vol_down), 24, 15));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Ch_Minus, ImageFactory.GetMediaImage(MediaIcons.ch_down), 25, 14));
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.GoToPlaces.InternetRadio, ImageFactory.GetMediaImage(MediaIcons.radio), 26, 22));   
            m_Buttons.Add(new RemoteControlButton(skip, 27, 28));

            m_Buttons.Add(new RemoteControlButton(skip, 28, 29)); 
            m_Buttons.Add(new RemoteControlButton(skip, 29, 31)); 
            m_Buttons.Add(new RemoteControlButton(skip, 30, 32)); 
            m_Buttons.Add(new RemoteControlButton(skip, 31, 33)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Skipback, ImageFactory.GetMediaImage(MediaIcons.player_start), 32, 30)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Rew, ImageFactory.GetMediaImage(MediaIcons.player_rew), 33, 35)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Stop, ImageFactory.GetMediaImage(MediaIcons.player_stop), 34, 36)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Play, ImageFactory.GetMediaImage(MediaIcons.player_play), 35, 37)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Pause, ImageFactory.GetMediaImage(MediaIcons.player_pause), 36, 38)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Rec, ImageFactory.GetMediaImage(MediaIcons.player_rec), 37, 25)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Fwd, ImageFactory.GetMediaImage(MediaIcons.player_fwd), 38, 39)); 
            m_Buttons.Add(new RemoteControlButton(RemoteCommands.ButtonCommands.Skipfwd, ImageFactory.GetMediaImage(MediaIcons.player_end), 39, 34));

        }

        public override void OnGesture(GestureEventArgs e)
        {
            // A left flick hides the keypad and is marked handled so the base panel does not also
            // act on it; every other gesture goes to the base handler.
            if (e.Gesture == Gesture.FlickLeft)
            {
                e.Handled = true;

                this.HideKeyboard();
            }
            else
            {
                base.OnGesture(e);
            }

        }

        public override List<BarOption> GetBarOptions()
        {
            return new List<BarOption>();
        }

        public override void Back()
        {
        }
    }
}
