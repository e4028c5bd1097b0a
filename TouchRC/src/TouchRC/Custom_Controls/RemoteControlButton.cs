/*
 * A touch button that carries a command value of one of several enum types, plus grid positions
 * for landscape and portrait layouts. On click it picks an action by the value's runtime type.
 * Navigation, button-press and volume values go to a new VmcControllerRemote for
 * MainMenuPanel.CurrentComputer. A RemoveRemote special hides the keyboard, and any other value
 * shows a not-implemented dialog. ToString packs both positions and the value into one label.
 */
using System;
using System.Drawing;

using TouchRC.Logic;

using Fluid;
using Fluid.Controls;
using Microsoft.Drawing;

namespace TouchRC.Custom_Controls
{
    public class RemoteControlButton : TouchButton
    {
        /// <summary>
        /// Positions stay 0 here, so ToString gives L00_P00 for buttons made this way.
        /// </summary>
        public RemoteControlButton(object buttonEnum, IImage image)
        {
            m_Enum = buttonEnum;
            Image = image;
        }

        public RemoteControlButton(object buttonEnum, IImage image, int landscapePos, int portraitPos)
        {
            m_Enum = buttonEnum;
            Image = image;
            m_LandscapePos = landscapePos;
            m_PortraitPos = portraitPos;
        }

        /// <summary>
        /// Only this constructor leaves Image unset.
        /// </summary>
        public RemoteControlButton(object buttonEnum, int landscapePos, int portraitPos)
        {
            m_Enum = buttonEnum;
            m_LandscapePos = landscapePos;
            m_PortraitPos = portraitPos;
        }

        public int LandscapePos { get { return m_LandscapePos; } }

        public int PortraitPos { get { return m_PortraitPos; } }

        public object Enum { get { return m_Enum; } }

        public override bool OnClick(PointEventArgs e)
        {            
            bool handled = false;
            // Type tests, not value tests, choose the branch, so an enum of any other type falls
            // through to the dialog.
            if (m_Enum is RemoteCommands.GoToPlaces)
            {
                // The remote is built on each click, so the computer in use is whatever
                // CurrentComputer holds at that press.
                VmcControllerRemote remote = new VmcControllerRemote(MainMenuPanel.CurrentComputer);
                remote.GoToScreen((RemoteCommands.GoToPlaces)m_Enum);
                handled = true;
            }
            else if (m_Enum is RemoteCommands.ButtonCommands)
            {
                VmcControllerRemote remote = new VmcControllerRemote(MainMenuPanel.CurrentComputer);
                remote.PressButton((RemoteCommands.ButtonCommands)m_Enum);
                handled = true;              
            }     
            else if(m_Enum is RemoteCommands.VolumeOptions)
            {
                VmcControllerRemote remote = new VmcControllerRemote(MainMenuPanel.CurrentComputer);
                remote.ChangeVolume((RemoteCommands.VolumeOptions)m_Enum);
                handled = true;

            }
            else if(m_Enum is RemoteControlSpecial)
            {
                // Special values other than RemoveRemote do nothing but still count as handled, so
                // no dialog appears.
                switch((RemoteControlSpecial)m_Enum)
                {
                    case RemoteControlSpecial.RemoveRemote:
                        KeyboardPanel.Instance.HideKeyboard();
                        break;
                    default:
                        break;
                }

                handled = true;
            }


            //if you make it here, then we didn't have it all set up yet...
            if(!handled)
                MessageDialog.Show(string.Format("Not Implemented {0} Yet", m_Enum), "Ok", null);

            return false;
        }


        public override string ToString()
        {
            
           // Pads each position to two digits: landscape 3, portrait 12 and value Play give
           // L03_P12_Play.
           return "L" + m_LandscapePos.ToString("00") + "_P" + m_PortraitPos.ToString("00") + "_" + m_Enum.ToString();

        }

        private int m_LandscapePos;
        private int m_PortraitPos;
        private object m_Enum;
    }
}
