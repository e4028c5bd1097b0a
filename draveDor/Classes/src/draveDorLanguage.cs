/*
 * Loads the interface labels and four compass-letter characters from a language XML file into one
 * shared object, and reads just the name and version of such a file for listing. LoadLanguage
 * fills the properties through LoadFromXml and only then raises LanguageChanged, so handlers see
 * the new values; if parsing throws, the event is skipped. Each property is assigned only when its
 * element appears, so labels from an earlier file remain wherever a newer file leaves an element
 * out. GetNameFromXml is static and reads or writes no shared state.
 */
using System;
using System.Xml;
using draveDor.Utils;

namespace draveDor.Classes
{
	public class draveDorLanguage
	{
		public const string CURRENT_GPSMELANGUAGE_VERSION = "0.1";

		private static draveDorLanguage instance = null;
		/// <summary>
		/// The flag is set only in the getter, so the first read of Instance constructs and keeps a
		/// new object, even if a constructor ran earlier and stored itself through the private
		/// setter.
		/// </summary>
		private static bool isInstanciated = false;

		public static draveDorLanguage Instance
		{
			get
			{
				if (!isInstanciated)
				{
					instance = new draveDorLanguage();
					isInstanciated = true;
				}
				return instance;
			}
			private set
			{
				instance = value;
			}
		}

		public event EventHandler LanguageChanged;

		public string LanguageVersion { get; private set; }

		public char LocationAxisNorth { get; private set; }
		public char LocationAxisSouth { get; private set; }
		public char LocationAxisEast { get; private set; }
		public char LocationAxisWest { get; private set; }

		public string AcceptLabel { get; private set; }
		public string RefuseLabel { get; private set; }
		public string ExitLabel { get; private set; }
		public string CloseLabel { get; private set; }
		public string OpenLabel { get; private set; }
		public string LoadingLabel { get; private set; }
		public string BackLabel { get; private set; }
		public string WarningLabel { get; private set; }
		public string MainMenuLabel { get; private set; }
		public string LoadMapLabel { get; private set; }
		public string LoadLanguageLabel { get; private set; }
		public string ConfirmExitLabel { get; private set; }
		public string UnavailableLabel { get; private set; }
		public string AltitudeShortLabel { get; private set; }
		public string SpeedShortLabel { get; private set; }
		public string AboutField { get; private set; }
		public string ErrorLanguageVersionNotSupportedField { get; private set; }
		public string ErrorPropertiesVersionNotSupportedField { get; private set; }
		public string ErrorPropertiesFileNotFoundField { get; private set; }
		public string ErrorNoMapSelectedField { get; private set; }
		public string LoadingPropertiesXmlField { get; private set; }
public String LoadingDraveDorInterfaceField {get; private set;}

		public draveDorLanguage()
		{
			draveDorLanguage.Instance = this;
		}

		/// <summary>
		/// No version check happens here; only GetNameFromXml compares the file's version with
		/// CURRENT_GPSMELANGUAGE_VERSION.
		/// </summary>
		public void LoadLanguage(string p_sLanguageXmlPath)
		{
			this.LoadFromXml(p_sLanguageXmlPath);
			if (this.LanguageChanged != null)
			{
				this.LanguageChanged(this, new EventArgs());
			}
		}

		private void LoadFromXml(string p_sLanguageXmlPath)
		{
			XmlTextReader xmlReader = new XmlTextReader(p_sLanguageXmlPath);
			try
			{
				// With no resolver, the reader does not fetch external DTDs or entities named in
				// the file.
				xmlReader.XmlResolver = null;
				// The first node is read and discarded before the loop, so matching starts at the
				// second node.
				xmlReader.Read();
				// Element names match exactly and case-sensitively at any depth; any other name is
				// passed over.
				while (xmlReader.Read())
				{
					if (xmlReader.LocalName == "draveDorLanguageVersion")
					{
						this.LanguageVersion = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "locationAxeNorth")
					{
						// Only the first character is kept, so "N" and "Nord" both give 'N'; an
						// empty value makes ToCharArray()[0] throw IndexOutOfRangeException.
						this.LocationAxisNorth = draveDorUtils.LoadValueFromXml(ref xmlReader).ToCharArray()[0];
					}
					if (xmlReader.LocalName == "locationAxeSouth")
					{
						this.LocationAxisSouth = draveDorUtils.LoadValueFromXml(ref xmlReader).ToCharArray()[0];
					}
					if (xmlReader.LocalName == "locationAxeEast")
					{
						this.LocationAxisEast = draveDorUtils.LoadValueFromXml(ref xmlReader).ToCharArray()[0];
					}
					if (xmlReader.LocalName == "locationAxeWest")
					{
						this.LocationAxisWest = draveDorUtils.LoadValueFromXml(ref xmlReader).ToCharArray()[0];
					}
					if (xmlReader.LocalName == "acceptLabel")
					{
						this.AcceptLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "refuseLabel")
					{
						this.RefuseLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "exitLabel")
					{
						this.ExitLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "closeLabel")
					{
						this.CloseLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "openLabel")
					{
						this.OpenLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "loadingLabel")
					{
						this.LoadingLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "backLabel")
					{
						this.BackLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "warningLabel")
					{
						this.WarningLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "mainMenuLabel")
					{
						this.MainMenuLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "loadMapLabel")
					{
						this.LoadMapLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "loadLanguageLabel")
					{
						this.LoadLanguageLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "confirmExitLabel")
					{
						this.ConfirmExitLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "unavailableLabel")
					{
						this.UnavailableLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "altitudeShortLabel")
					{
						this.AltitudeShortLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "speedShortLabel")
					{
						this.SpeedShortLabel = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "aboutField")
					{
						this.AboutField = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "errorLanguageVersionNotSupportedField")
					{
						this.ErrorLanguageVersionNotSupportedField = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "errorPropertiesVersionNotSupportedField")
					{
						this.ErrorPropertiesVersionNotSupportedField = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "errorPropertiesFileNotFoundField")
					{
						this.ErrorPropertiesFileNotFoundField = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "errorNoMapSelectedField")
					{
						this.ErrorNoMapSelectedField = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}

					if (xmlReader.LocalName == "loadingPropertiesXmlField")
					{
						this.LoadingPropertiesXmlField = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "loadingDraveDorInterfaceField")
					{
						this.LoadingDraveDorInterfaceField = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
				}
			}
			finally
			{
				// Closed on every path, so a file that fails to parse is not left open.
				xmlReader.Close();
			}
		}

		/// <summary>
		/// Scans a file only until both the version and the name are non-empty. It returns the name
		/// when the version equals CURRENT_GPSMELANGUAGE_VERSION, else null; for example, version
		/// "0.2" with name "English" gives null, as does a file with no name element.
		/// </summary>
		public static string GetNameFromXml(string p_sLanguageXmlPath)
		{
			// Name to return
			string name = "";
			// Version
			string versionLanguage = "";

			XmlTextReader xmlReader = new XmlTextReader(p_sLanguageXmlPath);
			try
			{
				xmlReader.XmlResolver = null;
				xmlReader.Read();
				while (xmlReader.Read())
				{
					if (xmlReader.LocalName == "draveDorLanguageVersion")
					{
						versionLanguage = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "name")
					{
						name = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					// After this break, later elements named name or draveDorLanguageVersion are
					// never read, and the rest of the file is skipped.
					if (name != "" && versionLanguage != "")
					{
						break;
					}
				}
			}
			finally
			{
				// Closed on every path, so a file that fails to parse is not left open.
				xmlReader.Close();
			}
			// Verifies version of the language
			if (versionLanguage == CURRENT_GPSMELANGUAGE_VERSION && name != "")
			{
				return name;
			}
			return null;
		}
	}
}
