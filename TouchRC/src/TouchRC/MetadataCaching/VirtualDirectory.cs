/*
 * List of directories with a settable Name; otherwise a plain List<DirectoryInfo>.
 */
using System.Collections.Generic;
using System.IO;

namespace TouchRC.MetadataCaching
{
    public class VirtualDirectory : List<DirectoryInfo>
    {
        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
    }
}
