/*
 * Holds the video file extensions as a public list. Each entry is lower case with a leading dot,
 * and the static constructor fills the list once.
 */
using System.Collections.Generic;

namespace TouchRC.MetadataCaching
{
    public static class CommonHelper
    {
        public static List<string> FileTypes;
        static CommonHelper()
        {
            FileTypes = new List<string>
                            {
                                ".avi", ".mkv", ".mp4", ".mpg", ".mpeg",
                                ".ogm", ".wmv", ".divx", ".dvr-ms"
                            };
        }
    }
}
