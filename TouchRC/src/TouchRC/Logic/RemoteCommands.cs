/*
 * Turns enum choices into text commands for volume, remote buttons and navigation targets. Each
 * Resolve method builds its string from the enum member's name, so renaming a member changes the
 * command it produces. Volume and goto commands keep the name's case after a space. Button
 * commands are lowercased, take a "button-" prefix and have underscores turned into hyphens.
 */
using System;
using System.Text;using System.Windows.Forms;

namespace TouchRC.Logic
{
    public class RemoteCommands
    {
        public enum VolumeOptions
        {
            Up,
            Down,
            Mute,
            UnMute
        }

        public enum ButtonCommands
        {
            Rec,
            Left,
            Up,
            Right,
            Down,
            Ok,
            Back,
            Info,
            Ch_Plus,
            Ch_Minus,
            Dvdmenu,
            Dvdaudio,
            Dvdsubtitle,
            Cc,
            Pause,
            Play,
            Stop,
            Skipback,
            Skipfwd,
            Rew,
            Fwd,
            Zoom,
            Num_0,
            Num_1,
            Num_2,
            Num_3,
            Num_4,
            Num_5,
            Num_6,
            Num_7,
            Num_8,
            Num_9
        }

        public enum GoToPlaces
        {
            ExtensibilityUrl,
            FMRadio,
            InternetRadio,
            LiveTV,
            ManageDisks,
            MovieLibrary,
            MorePrograms,
            MusicAlbums,
            MusicArtists,
            MusicSongs,
            MyMusic,
            MyPictures,
            MyTV,
            MyVideos,
            PhotoDetails,
            RecordedTV,
            RecorderStorageSettings,
            ScheduledTVRecordings,
            Slideshow,
            SlideshowSettings,
            Start,
            TVGuide,
            Visualizations,
            WebAddIn
        }

        public static string ResolveVolumeCommand(VolumeOptions command)
        {
            // Example: Mute gives "volume Mute".
            return "volume " + command.ToString();
        }

        public static string ResolveButtonCommand(ButtonCommands command)
        {
            // Examples: Ch_Plus gives "button-ch-plus", Num_0 gives "button-num-0" and Dvdmenu
            // gives "button-dvdmenu".
            return "button-" + command.ToString().ToLower().Replace("_", "-");
        }

        public static string ResolveGoToCommand(GoToPlaces command)
        {
            // Example: LiveTV gives "goto LiveTV".
            return "goto " + command.ToString();
        }
    }
}
