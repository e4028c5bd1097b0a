/*
 * Settings are public fields so that XmlSerializer can write and read them. instance loads them
 * once; every caller then shares and changes that one object until Write saves it over Config.xml.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace test
{
    /// <summary>
    /// The settings, kept as Config.xml in the start folder. Loaded on first use; Write saves them.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// These initial values remain when the file lacks an element, since the serializer sets
        /// only the elements it finds.
        /// </summary>
        public string comport = "";
        public int baud = 4800;
        public string emailadresse = "";
        public string language = "";
        public uint serial = 0;
        public uint activierung = 0;
        public bool debug = false;

        static Config _instance;

        public static Config instance
        {
            get
            {
                if (_instance == null)
                    _instance = Load();
                return _instance;
            }
        }

        static string FileName
        {
            get { return Path.Combine(Form1.StartFolder, "Config.xml"); }
        }

        /// <summary>A missing or unreadable file gives the defaults.</summary>
        static Config Load()
        {
            try
            {
                using (StreamReader sr = new StreamReader(FileName))
                    return (Config)new XmlSerializer(typeof(Config)).Deserialize(sr);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return new Config();
            }
        }

        public void Write()
        {
            // StreamWriter replaces the whole file, so every field is written each time.
            using (StreamWriter sw = new StreamWriter(FileName))
                new XmlSerializer(typeof(Config)).Serialize(sw, this);
        }
    }
}
