/*
 * Turns text replies made of key=value lines into media objects. ParseReturnValue fills a
 * MediaBase from the common keys. It then picks a concrete subclass by searching the whole reply
 * for marker text and adds audio-only keys when needed. ParseMetaDataValue fills a VmcCMetaData
 * the same way. Both rely on GetContentValue, which takes the text after the first '=' and
 * converts it according to the requested type's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TouchRC.Classes;
using System.Drawing;

namespace TouchRC.Logic
{
    public static class ListenerLogic
    {
        public static MediaBase ParseReturnValue(string value)
        {
            MediaBase media = new MediaBase();

            // Each of '\r' and '\n' is a separator, so a "\r\n" pair leaves an empty entry between
            // them. Empty entries match no key and end up in unusedValues.
            string[] splits = value.Split("\r\n".ToCharArray());

            List<string> unusedValues = new List<string>();

            foreach (string s in splits)
            {
                // Keys are matched by prefix in this order, so any line beginning with "Play" is
                // read as a Boolean play state.
                if (s.StartsWith("MediaTime"))
                {
                    media.TotalTrackTime = GetContentValue<TimeSpan>(s);
                }
                else if (s.StartsWith("TrackTime"))
                {
                    media.CurrentTrackTime = GetContentValue<TimeSpan>(s);
                }
                else if (s.StartsWith("MediaName"))
                {
                    media.Title = GetContentValue<string>(s);
                }
                else if (s.StartsWith("Play"))
                {
                    media.PlayState = GetContentValue<bool>(s);
                }
                else
                {
                    // Unmatched lines are kept so the audio branch can read its extra keys from
                    // them.
                    unusedValues.Add(s);
                }
            }

            // The subclass is chosen by a substring search of the whole reply, and the first match
            // in this order wins. For example, a reply containing both "TVTuner" and
            // "StreamingContentVideo" becomes live TV.
            if (value.Contains("TVTuner"))
            {
                media = new MediaTV(media);
                media.Image = ImageFactory.GetMenuOptionImage(MenuItemOption.TvLive);
            }
            else if (value.Contains("PVR="))
            {
                media = new MediaTV(media);
                media.Image = ImageFactory.GetMenuOptionImage(MenuItemOption.TvRecorded);
            }
            else if (value.Contains("StreamingContentVideo"))
            {
                media = new MediaVideo(media);
                media.Image = ImageFactory.GetMenuOptionImage(MenuItemOption.VideoLibrary);
            }
            else if (value.Contains("StreamingContentAudio"))
            {
                // Audio returns early from inside this branch. A TrackDuration line sets
                // TotalTrackTime after the object is built from media.
                MediaAudio mediaAudio = new MediaAudio(media);
                mediaAudio.Image = ImageFactory.GetMenuOptionImage(MenuItemOption.MusicLibrary);
                foreach (string s in unusedValues)
                {
                    if (s.StartsWith("ArtistName"))
                    {
                        mediaAudio.ArtistName = GetContentValue<string>(s);
                    }
                    else if (s.StartsWith("TrackName"))
                    {
                        mediaAudio.TrackName = GetContentValue<string>(s);
                    }
                    else if (s.StartsWith("TrackDuration"))
                    {
                        mediaAudio.TotalTrackTime = GetContentValue<TimeSpan>(s);
                    }
                    else if (s.StartsWith("TotalTracks"))
                    {
                        mediaAudio.TotalTracks = GetContentValue<int>(s);
                    }
                }
                return mediaAudio;
            }
            else
            {
                // A reply with none of the four markers throws NotImplementedException.
                throw new NotImplementedException("Not implemented that yet.");
            }

            // Reached only by the TV and video branches.
            return media;
        }

        /// <summary>
        /// Keys not listed here are ignored; "\r\n" is split into its single characters, so blank
        /// entries appear and match nothing.
        /// </summary>
        public static VmcCMetaData ParseMetaDataValue(string value)
        {
            VmcCMetaData metaData = new VmcCMetaData();

            string[] values = value.Split("\r\n".ToCharArray());

            foreach (string s in values)
            {
                if (s.StartsWith("Director"))
                {
                    metaData.Director = GetContentValue<string>(s);
                }
                else if (s.StartsWith("Title"))
                {
                    metaData.Title = GetContentValue<string>(s);
                }
                else if (s.StartsWith("ChapterTitle"))
                {
                    metaData.ChapterTitle = GetContentValue<string>(s);
                }
                else if (s.StartsWith("Duration"))
                {
                    metaData.Duration = GetContentValue<TimeSpan>(s);
                }
                else if (s.StartsWith("ReleaseDate"))
                {
                    // An empty ReleaseDate value gives DateTime.MinValue rather than an exception.
                    metaData.ReleaseDate = GetContentValue<DateTime>(s);
                }
            }

            return metaData;
        }

        private static T GetContentValue<T>(string content)
        {
            // If there is no '=', IndexOf returns -1 and Substring(0) yields the whole line. For
            // example, "TrackTime=90" yields "90".
            int index = content.IndexOf('=');
            string s = content.Substring(index + 1);
            object returnValue = null;

            // The switch uses the type's simple name. For any other T the raw string is returned,
            // and the cast at the end then throws InvalidCastException unless T is string.
            switch (typeof(T).Name)
            {
                case ("TimeSpan"):
                    // Text with a colon is parsed as a TimeSpan and its milliseconds are dropped,
                    // so "00:03:25.500" becomes 3:25. Otherwise the text is read as seconds, so
                    // "205.5" stays 205.5 seconds.
                    if (s.Contains(":"))
                    {
                        TimeSpan temp = TimeSpan.Parse(s);
                        returnValue = temp.Subtract(TimeSpan.FromMilliseconds(temp.Milliseconds));
                    }
                    else
                    {
                        returnValue = TimeSpan.FromSeconds(Double.Parse(s));
                    }
                    break;
                case ("DateTime"):
                    if (String.IsNullOrEmpty(s))
                    {
                        returnValue = DateTime.MinValue;
                    }
                    else
                    {
                        returnValue = DateTime.Parse(s);
                    }
                    break;
                case ("String"):
                    returnValue = s;
                    break;
                case ("Int32"):
                    // Int32.Parse and Boolean.Parse throw FormatException on text they cannot
                    // read.
                    returnValue = Int32.Parse(s);
                    break;
                case ("Boolean"):
                    returnValue = Boolean.Parse(s);
                    break;
                default:
                    returnValue = s;
                    break;
            }

            return (T)returnValue;
        }
    }
}
