/*
 * Builds and lays out the seven transport buttons of the now-playing screen. InitControl creates
 * the buttons, each with a landscape slot and a portrait slot, and then adds them to Controls.
 * SetControlPositions reads that list, so it only works after InitControl has run. Setting
 * SetNewBounds resizes the panel and lays the buttons out again for the current orientation.
 * Landscape places the buttons in one row; portrait centres a row of four above a row of three.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Fluid.Controls;
using TouchRC.Classes;
using TouchRC.Logic;
using static TouchRC.Logic.RemoteCommands;

namespace TouchRC.Custom_Controls
{
    public class NowPlayingButtonPanel : FluidPanel
    {

        #region Fields

        /// <summary>
        /// Stays null until InitPanelControls runs; SetControlPositions and AddControls both
        /// iterate it.
        /// </summary>
        List<RemoteControlButton> m_Buttons = null;

        #endregion

        #region Overides

        protected override void InitControl()
        {
            base.InitControl();
            InitPanelControls();
            AddControls();
        }

        /// <summary>
        /// The body is empty, so no background is painted behind the buttons.
        /// </summary>
        protected override void OnPaintBackground(FluidPaintEventArgs e)
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Write-only property: the bounds are applied first because the portrait layout reads the
        /// new width back from Bounds.
        /// </summary>
        public Rectangle SetNewBounds
        {
            set
            {
                Bounds = value;
                SetControlPositions(AppSettings.CurrentOrientation);
            }
        }

        #endregion

        #region Methods

        public void SetControlPositions(ScreenOrientation screenOrientation)
        {
            if (screenOrientation == ScreenOrientation.Landscape)
            {
                // One row ordered by LandscapePos. It starts at ButtonDimensions + 5 and each
                // 40-wide button moves the next one 45 along, e.g. with ButtonDimensions 40: x =
                // 45, 90, 135 and so on.
                var buttons = m_Buttons.OrderBy(b => b.LandscapePos).ToList();

                const int incr = 5;
                var buttonSize = AppSettings.ButtonDimensions + incr;
                var x = buttonSize;
                var y = 0;
                const int side = 40;

                foreach (var button in buttons)
                {
                    button.Bounds = new Rectangle(
                        button.ScaleX(x),
                        button.ScaleY(y),
                        button.ScaleX(side),
                        button.ScaleY(side));

                    x += side + incr;
                }
            }
            else
            {
                var buttons = m_Buttons.OrderBy(b => b.PortraitPos).ToList();
                // The width is unscaled so it can be combined with the unscaled constants; each
                // rectangle is scaled back per button.
                var panelWidth = UnscaleX(Bounds.Width);

                const int incr = 5;
                const int side = 40;

                // Centres a row of four 40-wide buttons with 5 gaps between them, e.g. panel width
                // 300: (300 - 175) / 2 = 62.
                var x = (panelWidth - (4 * side + 3 * incr)) / 2;

                // Centres the second row of three, e.g. width 300: (300 - 130) / 2 = 85.
                var xWhenRowIsComplete = (panelWidth - (3 * side + 2 * incr)) / 2;
                var y = 0;
                var i = 0;

                foreach (var button in buttons)
                {
                    // Only the fifth button takes this branch, so buttons five to seven form the
                    // second row, 45 lower.
                    if (i == 4)
                    {
                        x = xWhenRowIsComplete;
                        y += side+incr;
                    }

                    button.Bounds = new Rectangle(
                        button.ScaleX(x),
                        button.ScaleY(y),
                        button.ScaleX(side),
                        button.ScaleY(side));

                    x += side + incr;
                    i++;
                }
            }
        }

        public void AddControls()
        {
            foreach (var button in m_Buttons)
            {
                // Buttons whose Enum is of type Skip are left out of Controls, although
                // SetControlPositions still gives them bounds.
                if (!(button.Enum is Skip))
                {
                    Controls.Add(button);
                }
            }
        }

        public void InitPanelControls()
        {
            m_Buttons = new List<RemoteControlButton>();

            // The two trailing numbers are the button's two layout slots, which the orderings in
            // SetControlPositions read.
            m_Buttons.Add(new RemoteControlButton(ButtonCommands.Skipback,
                                                  ImageFactory.GetMediaImage(MediaIcons.player_start), 1, 1));
            m_Buttons.Add(new RemoteControlButton(ButtonCommands.Rew, ImageFactory.GetMediaImage(MediaIcons.player_rew),
                                                  2, 2));
            m_Buttons.Add(new RemoteControlButton(ButtonCommands.Stop,
                                                  ImageFactory.GetMediaImage(MediaIcons.player_stop), 3, 5));
            m_Buttons.Add(new RemoteControlButton(ButtonCommands.Play,
                                                  ImageFactory.GetMediaImage(MediaIcons.player_play), 4, 6));
            m_Buttons.Add(new RemoteControlButton(ButtonCommands.Pause,
                                                  ImageFactory.GetMediaImage(MediaIcons.player_pause), 5, 7));
            m_Buttons.Add(new RemoteControlButton(ButtonCommands.Fwd, ImageFactory.GetMediaImage(MediaIcons.player_fwd),
                                                  6, 3));
            m_Buttons.Add(new RemoteControlButton(ButtonCommands.Skipfwd,
                                                  ImageFactory.GetMediaImage(MediaIcons.player_end), 7, 4));
        }

        #endregion

    }
}
