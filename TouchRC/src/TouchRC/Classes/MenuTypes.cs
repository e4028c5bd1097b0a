/*
 * Top-level menu kinds; MainMenuItem and MenuFactory both switch over all five.
 */
namespace TouchRC.Classes
{
    public enum MenuTypes
    {
        NowPlaying,
        Music,
        TvDvd,
        Video,
        Picture,        
    }
}
