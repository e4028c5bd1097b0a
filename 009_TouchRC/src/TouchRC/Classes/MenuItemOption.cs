using TouchRC.Logic.RemoteCommands;

namespace TouchRC.Classes
{
    /// <summary>
    /// All media items that could possibly be present on main menu
    /// for MediaPortal, or Windows Media Center
    /// </summary>
    public enum MenuItemOption: int
    {
        //Top Row
        TvGuide = 0,
        TvRecorded = 1,
        TvLive = 2,
        VideoLibrary = 3,
        DVD = 4,

        //Middle
        MusicLibrary = 5,
        MusicQueue = 6,
        NowPlaying = 7,

        /// <summary>
        /// PictureLibrary is the last value. The options run from 0 to 8 without gaps.
        /// </summary>
        PictureLibrary = 8
    }
}
