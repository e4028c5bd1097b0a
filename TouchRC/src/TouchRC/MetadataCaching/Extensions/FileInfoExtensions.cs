/*
 * Extension helpers for metadata cache folders. Several of them build FileInfo handles for fixed
 * file names inside a directory (series.xml, mymovies.xml, folder.jpg, backdrop.jpg) without
 * checking that the files exist. Others strip a file name to its base, create a directory when it
 * is missing, and list the subfolders that hold a Summary.xml, sorted by name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TouchRC.MetadataCaching.Extensions
{
    public static class FileInfoExtensions
    {
        public static FileInfo GetTvSeriesXml(this DirectoryInfo dir)
        {
            string path = Path.Combine(dir.FullName, "series.xml");
            return new FileInfo(path);
        }

        public static FileInfo GetMyMoviesXml(this DirectoryInfo dir)
        {
            string path = Path.Combine(dir.FullName, "mymovies.xml");
            return new FileInfo(path);
        }

        public static FileInfo GetFolderPoster(this DirectoryInfo dir)
        {
            string path = Path.Combine(dir.FullName, "folder.jpg");
            return new FileInfo(path);
        }

        public static FileInfo GetFolderBackdrop(this DirectoryInfo dir)
        {
            string path = Path.Combine(dir.FullName, "backdrop.jpg");
            return new FileInfo(path);
        }

        public static string GetFileNameWithoutExtension(this FileInfo file)
        {
            // Backslashes in the name are turned into forward slashes before Path strips the
            // directory part and the extension.
            return Path.GetFileNameWithoutExtension(file.Name.Replace('\\', '/'));
        }

        public static void CheckDirectoryCreation(this DirectoryInfo dir)
        {
            // CreateDirectory also creates any missing parent folders of the path.
            if (!Directory.Exists(dir.FullName))
                Directory.CreateDirectory(dir.FullName);
        }

        public static List<DirectoryInfo> GetVirtualCacheDirectories(this DirectoryInfo dir)
        {
            List<DirectoryInfo> directoryInfoCol = new List<DirectoryInfo>();

            DirectoryInfo[] dirs = dir.GetDirectories();
            foreach (DirectoryInfo directoryInfo in dirs)
            {
                // Counts only files named Summary.xml directly in the subfolder; a folder that
                // lacks one is not returned.
                if (directoryInfo.GetFiles("Summary.xml").Count() == 1)
                    directoryInfoCol.Add(directoryInfo);
            }
            // Sorted by name with string.CompareTo, a culture-aware comparison, so callers get the
            // same order whatever GetDirectories returned.
            directoryInfoCol.Sort((a, b) => a.Name.CompareTo(b.Name));
            return directoryInfoCol;
        }
    }
}
