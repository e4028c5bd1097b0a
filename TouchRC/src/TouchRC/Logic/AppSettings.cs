using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq; 
using System.Xml.Linq;
using TouchRC.Classes;
using TouchRC.Custom_Controls;

namespace TouchRC.Logic
{    
    public static class AppSettings
    {
        /// <summary>
        /// The reason this exists is to have one easily-accessible location
        /// to change the screen resolution to do test runs on my different
        /// devices during development. Eventually the idea is to auto-detect
        /// this dimension from the deviceor screen interrogation methods,  but
        /// for now we're hard-coding the variable at the application level.
        /// 
        /// This is only to be used in cases where this property is not already
        /// available. Usually by way of SystemParameters derrived from Fluid.
        /// </summary>
        public static Rectangle ScreenResolution
        { 
            get
            {
                return m_ScreenResolution;
            }
            set 
            { 
                m_ScreenResolution = value; 
            }
        }

        public static bool IsWidescreen { get; set; }

        public static ScreenOrientation CurrentOrientation 
        {
            get 
            {
                // Portrait only when width is strictly less than height, so a square screen counts
                // as landscape. The default 240x400 gives portrait.
                return (ScreenResolution.Width < ScreenResolution.Height) ? ScreenOrientation.Portrait : ScreenOrientation.Landscape;
            }
        }
        public static bool BacklightAlwaysOn { get; private set; }

        public static bool Log { get; private set; }

        public static DateTime ApplicationStartTime { get; private set; }

        /// <summary>
        /// The start time is set before the file is read, so it is recorded even if loading throws
        /// on a missing or malformed file. In that case the two flags keep their previous values.
        /// </summary>
        public static void Aquire()
        {
            ApplicationStartTime = DateTime.Now;

            XDocument xmlDoc = XDocument.Load(ConfigSettings.SettingsFile.FullName);

            bool defaultBacklight = true;
            bool defaultLog = false;

            // This query is lazy and runs at FirstOrDefault. Only the first UserSettings element
            // is used.
            IEnumerable<XmlSettings> config = from userSettings in xmlDoc.Descendants("UserSettings")
                                              select new XmlSettings{
                                                  BacklightAlwaysOn = GetBoolFromXElement(userSettings.Element("BacklightAlwaysOn"), defaultBacklight),
                                                  Log = GetBoolFromXElement(userSettings.Element("Log"), defaultLog)
                                              };

            // With no UserSettings element, the field defaults below give the same result as
            // absent child elements.
            XmlSettings settings = config.FirstOrDefault() ?? new XmlSettings();

            BacklightAlwaysOn = settings.BacklightAlwaysOn;
            Log = settings.Log;
        }

        private static bool GetBoolFromXElement(XElement element, bool defaultValue)
        {
            // A missing element (null) or text bool.Parse rejects, such as "yes", throws and falls
            // back to the default.
            bool returnVal = defaultValue;
            try
            {
                returnVal = bool.Parse(element.Value);
            }
            catch { }

            return returnVal;
        }

        private class XmlSettings
        {
            /// <summary>
            /// These defaults match defaultBacklight and defaultLog in Aquire, so every fallback
            /// path agrees.
            /// </summary>
            public bool BacklightAlwaysOn = true;
            public bool Log = false;
        }

        private static Rectangle m_ScreenResolution = new Rectangle(0,0,240,400);

        public static int BaseControlHeight = 35;
        public static int ButtonDimensions = 35;

    }
}
