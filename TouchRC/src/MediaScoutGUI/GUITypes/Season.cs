using System.Collections.Generic;
using System.IO;
using System.Linq;
using TouchRC.Logic;
using TouchRC.MetadataCaching;

namespace MediaScoutGUI.GUITypes
{
    /// <summary>
    /// One season folder of a show: an episode per media file in it, in file name order.
    /// </summary>
    public class Season
    {
        public string Name { get; set; }
        public List<Episode> Episodes { get; set; }

        public Season(string path, string name, TVShow show)
        {
            Name = name;
            Episodes = new DirectoryInfo(path).GetFiles()
                                              .Where(f => f.ValidFileFormat(CommonHelper.FileTypes.ToArray()))
                                              .OrderBy(f => f.Name)
                                              .Select(f => new Episode(f)).ToList();
        }
    }
}
