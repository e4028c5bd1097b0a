/*
 * Main menu button that acts on its MenuItemOption when tapped. DVD and live TV send a command
 * through a new remote for the current computer, and now playing opens a NowPlayingPanel. The
 * video library opens a browser over the current computer's metadata collection, or reports that
 * it is empty. The music, TV guide, recorded TV and picture options, and any option no branch
 * names, end with a not-implemented message.
 */
using Fluid.Controls;
using TouchRC.Classes;
using TouchRC.Logic;
using static TouchRC.Logic.RemoteCommands;
using TouchRC.MetadataCaching;
using System.Windows.Forms;

namespace TouchRC.Custom_Controls
{
    /// <summary>
    /// Button for main menu options
    /// </summary>
    public class MenuButton : TouchButton
    {
        /// <summary>
        /// Associated <see cref="MenuItemOption"/>
        /// </summary>
        private MenuItemOption m_MenuItemOption;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="option"><see cref="MenuItemOption"/></param>
        public MenuButton(MenuItemOption option)
        {
            // The option is only set here; OnClick reads it on every tap.
            m_MenuItemOption = option;
        }

        ///<inheritdoc/>
        public override bool OnClick(PointEventArgs e)
        {
            // Each branch that handles its option sets handled. Any option left with handled false
            // gets the not-implemented message.
            VmcControllerRemote remote;
            bool handled = false;
            if (m_MenuItemOption == MenuItemOption.DVD)
            {
                // A new remote is built on each tap, so it targets whichever computer is current
                // at that moment.
                remote = new VmcControllerRemote(MainMenuPanel.CurrentComputer);
                remote.PressButton(ButtonCommands.Dvdmenu);
                handled = true;
            }
            else if (
                m_MenuItemOption == MenuItemOption.MusicLibrary ||
                m_MenuItemOption == MenuItemOption.MusicQueue ||
                m_MenuItemOption == MenuItemOption.TvGuide ||
                m_MenuItemOption == MenuItemOption.TvRecorded ||
                m_MenuItemOption == MenuItemOption.PictureLibrary)
            {
            }
            else if (m_MenuItemOption == MenuItemOption.NowPlaying)
            {
                NowPlayingPanel nowPlaying = new NowPlayingPanel();
                nowPlaying.ShowNowPlaying();
                handled = true;
            }
            else if (m_MenuItemOption == MenuItemOption.TvLive)
            {
                remote = new VmcControllerRemote(MainMenuPanel.CurrentComputer);
                remote.GoToScreen(GoToPlaces.LiveTV);
                handled = true;
            }
            else if (m_MenuItemOption == MenuItemOption.VideoLibrary)
            {
                // The wait cursor covers reading MetadataCollection and is restored before any
                // panel or message appears.
                Cursor.Current = Cursors.WaitCursor;

                MetadataCollection collection = MainMenuPanel.CurrentComputer.MetadataCollection;
                
                Cursor.Current = Cursors.Default;

                if (collection.Count > 0)
                {
                    MediaBrowserPanel browser = new MediaBrowserPanel(collection);
                    browser.ShowMaximized();
                }
                else
                {
                    // An empty collection still counts as handled, so only this message appears,
                    // naming the cache directory.
                    MessageDialog.Show(string.Format("No media found in {0}",
                        MainMenuPanel.CurrentComputer.MetadataCacheDir), "Ok", null);
                }
                handled = true;
            }

            if (!handled)
            {
                MessageDialog.Show(string.Format("Not Implemented {0} Yet", m_MenuItemOption), "Ok", null);
            }

            // Returns false whichever branch ran.
            return false;
        }
    }
}
