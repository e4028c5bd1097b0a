/*
 * Individual choices that can appear inside a top-level menu's option list.
 */
namespace TouchRC.Classes
{
    public enum MenuItemOption
    {
        NowPlaying,
        MusicQueue,
        MusicLibrary,
        TvLive,
        TvGuide,
        TvRecorded,
        DVD,
        VideoLibrary,
        PictureLibrary        
    }
}
