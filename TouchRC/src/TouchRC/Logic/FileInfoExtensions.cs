/*
 * Extension method that reports whether a file's name ends with any of the given suffixes.
 */
using System;
using System.IO;
using System.Drawing;using System.Windows.Forms;

namespace TouchRC.Logic
{
    public static class FileInfoExtensions
    {
        public static bool ValidFileFormat(this FileInfo file, string[] validFormats)
        {
            bool result = false;
            foreach (string format in validFormats)
            {
                // EndsWith(string) is case- and culture-sensitive, so ".JPG" does not match
                // ".jpg". An empty validFormats array gives false.
                if (file.Name.EndsWith(format))
                {
                    result = true;
                    break;
                }
            }
            return result;
            
        }
        
    }
}
