/*
 * Named icon set, mostly player transport, navigation, volume and channel controls; members take
 * implicit values from 0 upward, so inserting one shifts every later value.
 */
namespace TouchRC.Logic
{
    public enum MediaIcons
    {
        GreenButton,
        player_end,
        player_start,
        player_fwd,
        player_pause,
        player_play,
        player_rew,
        player_stop,
        player_rec,
        info,
        arrow_left,
        arrow_right,
        arrow_up,
        arrow_down,
        ok,
        vol_up,
        vol_down,
        ch_up,
        ch_down,
        back,
        close,
        mute,
        radio
    }
}
