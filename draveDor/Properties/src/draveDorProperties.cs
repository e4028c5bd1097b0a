using System.Xml;

namespace draveDor.Properties
{
    #region draveDor Properties
    public class draveDorProperties
    {
        #region Public static fields
        public const string CURRENT_GPSMEPROPERTIES_VERSION = "0.1";
        
        public const string DRAVEDOR_CURRENT_VERSION = "0.3";
        public const string DRAVEDOR_TITLE = "draveDor v0.3";
        public const int DRAVEDOR_DEFAULT_WIDTH = 480;
        public const int DRAVEDOR_DEFAULT_HEIGHT = 640;
        #endregion

        #region Singleton Areas
        public static draveDorProperties Instance { get; private set; }
        #endregion

        // Values loaded from Xml file ====================================================================================
        public string PropertiesVersion { get; private set; }

        #region Public constructor
        public draveDorProperties(string p_sPropertiesXmlPath)
        {
            // Instance is set before loading, so it points at this object even if LoadFromXml
            // throws; each new instance replaces the previous one.
            Instance = this;
            LoadFromXml(p_sPropertiesXmlPath);
        }
        #endregion

        #region Private Methods
        private void LoadFromXml(string p_sPropertiesXmlPath)
        {
            // Reads the file at this path; the reader is closed on every path, so the file is not
            // left open, even when it fails to parse.
            XmlTextReader textReader = new XmlTextReader(p_sPropertiesXmlPath);
            try
            {
                // With no resolver, external DTDs and entities are not fetched while parsing.
                textReader.XmlResolver = null;
                textReader.Read();

                while (textReader.Read())
                {
                    // Every element named draveDorPropertiesVersion is read; if it appears twice, the
                    // last value wins, and if absent the version stays null.
                    if (textReader.LocalName == "draveDorPropertiesVersion")
                        PropertiesVersion = Utils.draveDorUtils.LoadValueFromXml(ref textReader);
                }
            }
            finally
            {
                textReader.Close();
            }
        }
        #endregion
    }
    #endregion
}
