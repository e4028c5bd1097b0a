/*
 * Static helpers read typed values from an XmlTextReader, format the current time, wrap native
 * local-memory allocation, and walk directory trees into WinForms TreeNode hierarchies or file
 * lists. Each typed XML loader goes through LoadValueFromXml, which moves the reader past one text
 * node, so a loader should be called with the reader on an element's start tag. draveDorOptimizer
 * builds on the directory walk: its constructor publishes itself through the static Instance and
 * then collects the full paths of files ending in .map.xml and in .language.xml under the
 * application folder.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Xml;
using System.Reflection;
using System.Globalization;
using draveDor;

namespace draveDor.Utils
{
    public static class draveDorUtils
    {
        public static string ApplicationDirectory
        {
            get
            {
                // CodeBase is a URI ("file:///..."); its local path is the assembly file.
                return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            }
        }

        public static string CurrentHour
        {
            get
            {
                string sRet = "";
                // Pads hour and minute to two digits, e.g. 9:05 becomes "09:05". Now is read once,
                // so hour and minute belong to the same moment.
                System.DateTime oNow = System.DateTime.Now;
                if (oNow.Hour.ToString().Length < 2) { sRet += "0" + oNow.Hour.ToString(); }
                else { sRet += oNow.Hour.ToString(); }
                if (oNow.Minute.ToString().Length < 2) { sRet += ":0" + oNow.Minute.ToString(); }
                else { sRet += ":" + oNow.Minute.ToString(); }
                return sRet;
            }
        }

        /// <summary>
        /// The first Read moves onto the element's text, and the second Read moves past it, so the
        /// reader ends beyond the value. If the element has no text, the first Read lands on a node
        /// without a value and "" is returned.
        /// </summary>
        public static string LoadValueFromXml(ref XmlTextReader p_oXmlTextReader)
        {
            string sRet = "";
            p_oXmlTextReader.Read();
            if (p_oXmlTextReader.HasValue) sRet = p_oXmlTextReader.Value;
            p_oXmlTextReader.Read();
            return sRet;
        }

        public static int LoadIntegerValueFromXml(ref XmlTextReader p_oXmlTextReader)
        {
            // int.Parse uses the current culture and throws FormatException on an empty or
            // non-numeric value.
            return int.Parse(LoadValueFromXml(ref p_oXmlTextReader));
        }

        public static bool LoadBooleanValueFromXml(ref XmlTextReader p_oXmlTextReader)
        {
            // bool.Parse accepts "true" or "false" in any letter case, with surrounding spaces,
            // and throws on anything else, including "".
            return bool.Parse(LoadValueFromXml(ref p_oXmlTextReader));
        }

        public static double LoadDoubleValueFromXml(ref XmlTextReader p_oXmlTextReader)
        {
            string sValue = LoadValueFromXml(ref p_oXmlTextReader);
            // Returns NaN instead of throwing when no form parses, so callers must check for NaN;
            // an empty value also yields NaN. No thousands separator is allowed, so a mark that
            // is not the culture's decimal one fails and the next form is tried.
            try { return double.Parse(sValue, NumberStyles.Float); }
            catch (Exception)
            {
                // Example: "3.5" under a comma-decimal culture fails the first parse, becomes
                // "3,5" here and parses as 3.5.
                try { return double.Parse(sValue.Replace('.', ','), NumberStyles.Float); }
                catch (Exception)
                {
                    // Example: "3,5" under a period-decimal culture fails both earlier tries and
                    // becomes "3.5" here.
                    try { return double.Parse(sValue.Replace(',', '.'), NumberStyles.Float); }
                    catch (Exception) { return double.NaN; }
                }
            }
        }

        public static IntPtr LocalAlloc(int p_iByteCount)
        {
            // LMEM_ZEROINIT makes the block start zero-filled, and a null handle means the
            // allocation failed.
            IntPtr oHMem = Win32.LocalAlloc(Win32.LMEM_ZEROINIT, p_iByteCount);
            if (oHMem == IntPtr.Zero) throw new OutOfMemoryException();
            return oHMem;
        }

        public static void LocalFree(IntPtr oHMem)
        {
            IntPtr oResult = Win32.LocalFree(oHMem);
            // LocalFree returns null on success and returns the handle back when it fails, so any
            // non-null result is treated as an error.
            if (oResult != IntPtr.Zero) throw new ArgumentException();
        }

        /// <summary>
        /// Files are added before subdirectories at each level, so within a node all file names
        /// come first. Folders are tinted blue to tell them apart, and recursion depth follows
        /// folder depth.
        /// </summary>
        public static void AddDirectoryContentToTreeNode(string p_sPath, System.Windows.Forms.TreeNode p_oTreeNode)
        {
            DirectoryInfo oDirectory = new DirectoryInfo(p_sPath);
            foreach (FileInfo oFile in oDirectory.GetFiles())
            {
                p_oTreeNode.Nodes.Add(oFile.Name);
            }
            System.Windows.Forms.TreeNode oNode;
            foreach (DirectoryInfo oSubDirectory in oDirectory.GetDirectories())
            {
                oNode = p_oTreeNode.Nodes.Add(oSubDirectory.Name);
                oNode.ForeColor = Color.Blue;
                AddDirectoryContentToTreeNode(oSubDirectory.FullName, oNode);
            }
        }

        public static void AddDirectorySpecificContentToTreeNode(string p_sPath, System.Windows.Forms.TreeNode p_oTreeNode, string p_sExtension)
        {
            DirectoryInfo oDirectory = new DirectoryInfo(p_sPath);
            foreach (FileInfo oFile in oDirectory.GetFiles())
            {
                // OrdinalIgnoreCase makes "A.MAP.XML" match ".map.xml".
                if (oFile.Name.EndsWith(p_sExtension, StringComparison.OrdinalIgnoreCase))
                    p_oTreeNode.Nodes.Add(oFile.Name);
            }
            System.Windows.Forms.TreeNode oNode;
            foreach (DirectoryInfo oSubDirectory in oDirectory.GetDirectories())
            {
                oNode = p_oTreeNode.Nodes.Add(oSubDirectory.Name);
                oNode.ForeColor = Color.Blue;
                AddDirectorySpecificContentToTreeNode(oSubDirectory.FullName, oNode, p_sExtension);
            }
        }

        /// <summary>
        /// Files are not added to the tree; only folder nodes are built. Matching absolute paths
        /// are appended to the caller's list, and that same list is returned, so repeated calls
        /// accumulate into one list.
        /// </summary>
        public static ArrayList FindAllFilesFromExtension(string p_sPath, System.Windows.Forms.TreeNode p_oTreeNode, string p_sExtension, ArrayList p_oFilesList)
        {
            DirectoryInfo oDirectory = new DirectoryInfo(p_sPath);
            foreach (FileInfo oFile in oDirectory.GetFiles())
            {
                if (oFile.Name.EndsWith(p_sExtension, StringComparison.OrdinalIgnoreCase))
                    p_oFilesList.Add(Path.Combine(oDirectory.FullName, oFile.Name));
            }
            System.Windows.Forms.TreeNode oNode;
            foreach (DirectoryInfo oSubDirectory in oDirectory.GetDirectories())
            {
                oNode = p_oTreeNode.Nodes.Add(oSubDirectory.Name);
                oNode.ForeColor = Color.Blue;
                FindAllFilesFromExtension(oSubDirectory.FullName, oNode, p_sExtension, p_oFilesList);
            }
            return p_oFilesList;
        }

        public static string FileNameFromPath(string p_sPath)
        {
            return Path.GetFileNameWithoutExtension(p_sPath);
        }

        public static string FolderPathFromFilePath(string p_sPath)
        {
            return new FileInfo(p_sPath).Directory.FullName;
        }

        public delegate void MethodInvoker();
    }

    public class Win32
    {
        /// <summary>
        /// The flag makes LocalAlloc zero-fill the block it returns.
        /// </summary>
        public const Int32 LMEM_ZEROINIT = 0x40;

        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "#33", SetLastError = true)]
        public static extern IntPtr LocalAlloc(Int32 flags, Int32 byteCount);

        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "#36", SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr hMem);
    }

    public class draveDorOptimizer
    {
        /// <summary>
        /// Holds the most recently constructed optimizer, and the setter is private, so only
        /// construction replaces it.
        /// </summary>
        public static draveDorOptimizer Instance { get; private set; }

        //List of maps in filesystem
        public ArrayList MapsInFileSystem { get; private set; }

        //List of languages in filesystem
        public ArrayList LanguagesInFileSystem { get; private set; }

        /// <summary>
        /// Sets the shared Instance and scans the application folder for maps and for languages.
        /// </summary>
        public draveDorOptimizer()
        {
            // Instance is set before the scans, so it already points at this object while the
            // lists are still unset.
            Instance = this;
            FindAllMapsInFileSystem();
            FindAllLanguagesInFileSystem();
        }

        private void FindAllMapsInFileSystem()
        {
            //List all maps
            MapsInFileSystem = draveDorUtils.FindAllFilesFromExtension(draveDorUtils.ApplicationDirectory, new System.Windows.Forms.TreeNode(), ".map.xml", new System.Collections.ArrayList());
        }

        private void FindAllLanguagesInFileSystem()
        {
            //List languages
            LanguagesInFileSystem = draveDorUtils.FindAllFilesFromExtension(draveDorUtils.ApplicationDirectory, new System.Windows.Forms.TreeNode(), ".language.xml", new System.Collections.ArrayList());
        }
    }
}
