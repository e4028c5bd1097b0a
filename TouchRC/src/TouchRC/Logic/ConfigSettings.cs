/*
 * Reads and writes the list of remote computers kept in settings.xml beside the program's
 * assembly. GetComputers parses every Computer element into a fresh list. The add, update and
 * remove methods each re-read the whole file, change that list in memory and pass it to
 * SaveConfigs. SaveConfigs rewrites the file from scratch, including the user settings taken from
 * AppSettings. No state is kept between calls: the file itself is the shared state, so every
 * change is a read-modify-write of the full file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Text;
using System.Xml.Linq;
using TouchRC.Classes;
using TouchRC.Logging;


namespace TouchRC.Logic
{
    public static class ConfigSettings
    {
        public static List<ComputerListBoxItem> GetComputers()
        {
            // The list is created outside the try, so any failure still returns a list. A missing
            // file or a Computer without Name makes the read throw, and the error is logged. The
            // list then comes back empty, because Count() builds every item before any is added.
            var computers = new List<ComputerListBoxItem>();
            try 
            {
                using (var reader = XmlReader.Create(SettingsFile.FullName))
                {
                    var xDoc = XDocument.Load(reader);
                    // Name and DnsAddress must be present or the element access throws; missing or
                    // non-numeric port or Id elements read as 0.
                    var results = xDoc.Descendants("Computer").Select(connectionElement =>
                                                                        new ComputerListBoxItem()
                                                                        {
                                                                            Name = connectionElement.Element("Name").Value,
                                                                            DnsAddress = connectionElement.Element("DnsAddress").Value,
                                                                            RemotePort = GetIntFromXElement(connectionElement.Element("RemotePort")),
                                                                            ListeningPort = GetIntFromXElement(connectionElement.Element("ListenerPort")),
                                                                            Id = GetIntFromXElement(connectionElement.Element("Id")),
                                                                            MetadataCacheDir = GetDirectoryInfoFromElement(connectionElement.Element("MetadataCacheDir")),
                                                                        });
                    

                    // The query is lazy. Count() runs the projection over all elements once, and
                    // the foreach runs it again, creating new objects.
                    if (results != null && results.Count() > 0)
                    {
                        foreach (var item in results)
                        {
                            computers.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error reading computers from xml file: {0}", ex.Message);
            }

            return computers;
        }

        #region Private methods

        /// <summary>
        /// A missing element leaves xElement null, so reading Value throws. An empty value makes
        /// the DirectoryInfo constructor throw. Both cases are caught and return null, which
        /// SaveConfigs writes back as an empty element.
        /// </summary>
        private static DirectoryInfo GetDirectoryInfoFromElement(XElement xElement)
        {
            DirectoryInfo di = null;
            try
            {
                di = new DirectoryInfo(xElement.Value);
            }
            catch { /* deliberate */ }

            return di;
        }

        private static int GetIntFromXElement(XElement element)
        {
            // TryParse also sets retVal to 0 when it fails, so a missing element and a bad value
            // give the same result.
            int retVal = 0;
            if (element != null)
            {
                // A non-numeric value reads as 0, like a missing one, so one bad entry cannot
                // empty the list that the next save writes back.
                Int32.TryParse(element.Value, out retVal);
            }

            return retVal;
        }
    

        #endregion

        public static void AddComputerConfigs(ComputerListBoxItem computer)
        {
            var computers = GetComputers();

            // Any Id already set on the given item is overwritten. GetNextFreeId reads the file a
            // second time.
            computer.Id = GetNextFreeId();

            computers.Add(computer);

            SaveConfigs(computers);
        }

        /// <summary>
        /// Returns the highest stored Id plus one, so gaps are never reused. For example, Ids 1, 4
        /// and 2 give 5, and an empty or unreadable file gives 1.
        /// </summary>
        public static int GetNextFreeId()
        {
            var computers = GetComputers();
            var id = 0;

            foreach (var comp in computers)
            {
                if (comp.Id > id)
                    id = comp.Id;
            }

            return id + 1;  
        }

        public static void UpdateComputerConfigs(ComputerListBoxItem computer)
        {
            var computers = GetComputers();

            // Only the first entry with a matching Id is replaced. If no entry matches, the list
            // is saved back as it was read.
            for(int i=0; i < computers.Count; i++)
            {
                if(computers[i].Id == computer.Id)
                {
                    computers[i] = computer;
                    break;
                }
            }
            
            SaveConfigs(computers);
        }

        public static void RemoveComputerConfigs(ComputerListBoxItem computer)
        {
            var newComputers = new List<ComputerListBoxItem>();
            var computers = GetComputers();

            // Every stored entry with the same Id is dropped, not just the first.
            foreach (var comp in computers)
            {
                if (computer.Id != comp.Id)
                {
                    newComputers.Add(comp);
                }
            }


            SaveConfigs(newComputers);
        }

        public static void SaveConfigs(List<ComputerListBoxItem> computers)
        {
            // Opening the writer truncates the file. The whole document, including UserSettings,
            // is rewritten on every save.
            using (var writer = new XmlTextWriter(SettingsFile.FullName, Encoding.UTF8))
	        {
		        writer.WriteStartDocument();
		        writer.WriteStartElement("ApplicationSettings");

                writer.WriteStartElement("UserSettings");
                    writer.WriteElementString("BacklightAlwaysOn", AppSettings.BacklightAlwaysOn.ToString());
                    writer.WriteElementString("Log", AppSettings.Log.ToString());
                
                writer.WriteEndElement();
                
                writer.WriteStartElement("ComputerList");

                foreach (var item in computers)
                {
                    writer.WriteStartElement("Computer");
                    writer.WriteElementString("Name", item.Name);
                    writer.WriteElementString("Id", item.Id.ToString());
                    writer.WriteElementString("DnsAddress", item.DnsAddress);
                    writer.WriteElementString("RemotePort", item.RemotePort.ToString());
                    writer.WriteElementString("ListenerPort", item.ListeningPort.ToString());

                    writer.WriteElementString("MetadataCacheDir", item.MetadataCacheDir == null ? String.Empty : item.MetadataCacheDir.FullName);
                    writer.WriteEndElement();
                }
                // WriteEndDocument closes the still-open ComputerList and ApplicationSettings
                // elements.
                writer.WriteEndDocument();
            }    
        }

        public static DirectoryInfo ProgramDirectory
        {
            get
            {
                // CodeBase is a path in URI form, and LocalPath turns it into a file system path
                // before the folder is taken.
                return new DirectoryInfo(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath));
            }
        }

        public static FileInfo SettingsFile
        {
            get
            {
                // The path is recomputed on every access.
                return new FileInfo(Path.Combine(ProgramDirectory.FullName, "settings.xml"));
            }
        }
    }
}
