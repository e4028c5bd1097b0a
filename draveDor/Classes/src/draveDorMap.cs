/*
 * Loads a map description XML into one shared object: its format version, name, a corner layout
 * with a latitude and longitude for each corner, and the size and naming of the map bitmap or its
 * tiles. LoadMap runs LoadFromXml, records the folder of the XML as MapPath, sets MapLoaded and
 * then raises MapChanged, so handlers can build the image grid from complete data. After parsing,
 * when BitmapSplit is set, the tile counts are derived from the total and part sizes.
 * GetNameFromXml reads only the name and version of a file and uses no shared state.
 */
using System;
using System.Xml;
using draveDor.Classes;
using draveDor.Utils;

namespace draveDor.Classes
{
	public class draveDorMap
	{
		public const string CURRENT_GPSMEMAP_VERSION = "0.1";

		/// <summary>
		/// draveDorMapImageGrid reads LocationTopLeft and LocationBottomRight in mode 0, and
		/// LocationTopRight and LocationBottomLeft in mode 1; for any other value it treats every
		/// point as off the map.
		/// </summary>
		public const int LOCATION_MODE_TOP_LEFT_BOTTOM_RIGHT = 0;
		public const int LOCATION_MODE_TOP_RIGHT_BOTTOM_LEFT = 1;

		private static draveDorMap instance = null;
		/// <summary>
		/// Set only by the getter, so the first read of Instance always builds and keeps a fresh
		/// object.
		/// </summary>
		private static bool isInstanciated = false;

		public static draveDorMap Instance
		{
			get
			{
				if (!isInstanciated)
				{
					instance = new draveDorMap();
					isInstanciated = true;
				}
				return instance;
			}
			private set
			{
				instance = value;
			}
		}

		public event EventHandler MapChanged;

		public bool MapLoaded { get; private set; }
		public string MapVersion { get; private set; }
		public string Name { get; private set; }
		public string MapPath { get; private set; }

		public int LocationMode { get; private set; }
		public draveDorLocationPoint LocationTopLeft { get; private set; }
		public draveDorLocationPoint LocationTopRight { get; private set; }
		public draveDorLocationPoint LocationBottomLeft { get; private set; }
		public draveDorLocationPoint LocationBottomRight { get; private set; }
		public bool BitmapSplit { get; private set; }
		public int TotalBitmapWidth { get; private set; }
		public int TotalBitmapHeight { get; private set; }
		public int BitmapPartWidth { get; private set; }
		public int BitmapPartHeight { get; private set; }
		public int NumberOfBitmapsInWidth { get; private set; }
		public int NumberOfBitmapsInHeight { get; private set; }
		public int NumberOfBitmaps { get; private set; }
		public string BitmapCommonName { get; private set; }
		public string BitmapExtension { get; private set; }

		public draveDorMap()
		{
			draveDorMap.Instance = this;
		}

		public void LoadMap(string p_sMapXmlPath)
		{
			// If parsing throws, MapPath, MapLoaded and the event are skipped, but properties
			// already assigned from the file keep their new values.
			this.LoadFromXml(p_sMapXmlPath);
			this.MapPath = draveDorUtils.FolderPathFromFilePath(p_sMapXmlPath);
			this.MapLoaded = true;
			if (this.MapChanged != null)
			{
				this.MapChanged(this, new EventArgs());
			}
		}

		private void LoadFromXml(string p_sMapXmlPath)
		{
			XmlTextReader xmlReader = new XmlTextReader(p_sMapXmlPath);
			try
			{
				// External DTDs and entities named in the file are not fetched.
				xmlReader.XmlResolver = null;
				xmlReader.Read();
				while (xmlReader.Read())
				{
					if (xmlReader.LocalName == "draveDorMapVersion")
					{
						this.MapVersion = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "draveDorMapName")
					{
						this.Name = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "locationMode")
					{
						this.LocationMode = draveDorUtils.LoadIntegerValueFromXml(ref xmlReader);
					}
					// A latitude element starts a corner: after reading its value, the reader
					// skips forward to the matching longitude element, so that longitude must
					// follow the latitude, and elements in between are not matched against any
					// other name.
					if (xmlReader.LocalName == "locationTopLeftLatitude")
					{
						double topLeftLatitude = draveDorUtils.LoadDoubleValueFromXml(ref xmlReader);
						while (xmlReader.Read())
						{
							if (xmlReader.LocalName == "locationTopLeftLongitude")
							{
								break;
							}
						}
						double topLeftLongitude = draveDorUtils.LoadDoubleValueFromXml(ref xmlReader);
						// The numeric constructor tags the two axes as latitude and longitude.
						this.LocationTopLeft = new draveDorLocationPoint(topLeftLatitude, topLeftLongitude);
					}
					if (xmlReader.LocalName == "locationTopRightLatitude")
					{
						double topRightLatitude = draveDorUtils.LoadDoubleValueFromXml(ref xmlReader);
						while (xmlReader.Read())
						{
							if (xmlReader.LocalName == "locationTopRightLongitude")
							{
								break;
							}
						}
						double topRightLongitude = draveDorUtils.LoadDoubleValueFromXml(ref xmlReader);
						this.LocationTopRight = new draveDorLocationPoint(topRightLatitude, topRightLongitude);
					}
					if (xmlReader.LocalName == "locationBottomLeftLatitude")
					{
						double bottomLeftLatitude = draveDorUtils.LoadDoubleValueFromXml(ref xmlReader);
						while (xmlReader.Read())
						{
							if (xmlReader.LocalName == "locationBottomLeftLongitude")
							{
								break;
							}
						}
						double bottomLeftLongitude = draveDorUtils.LoadDoubleValueFromXml(ref xmlReader);
						this.LocationBottomLeft = new draveDorLocationPoint(bottomLeftLatitude, bottomLeftLongitude);
					}
					if (xmlReader.LocalName == "locationBottomRightLatitude")
					{
						double bottomRightLatitude = draveDorUtils.LoadDoubleValueFromXml(ref xmlReader);
						while (xmlReader.Read())
						{
							if (xmlReader.LocalName == "locationBottomRightLongitude")
							{
								break;
							}
						}
						double bottomRightLongitude = draveDorUtils.LoadDoubleValueFromXml(ref xmlReader);
						this.LocationBottomRight = new draveDorLocationPoint(bottomRightLatitude, bottomRightLongitude);
					}
					if (xmlReader.LocalName == "bitmapSplit")
					{
						this.BitmapSplit = draveDorUtils.LoadBooleanValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "totalBitmapWidth")
					{
						this.TotalBitmapWidth = draveDorUtils.LoadIntegerValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "totalBitmapHeight")
					{
						this.TotalBitmapHeight = draveDorUtils.LoadIntegerValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "bitmapPartWidth")
					{
						this.BitmapPartWidth = draveDorUtils.LoadIntegerValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "bitmapPartHeight")
					{
						this.BitmapPartHeight = draveDorUtils.LoadIntegerValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "bitmapCommonName")
					{
						this.BitmapCommonName = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "bitmapExtension")
					{
						this.BitmapExtension = draveDorUtils.LoadValueFromXml(ref xmlReader);
						// A leading dot is added when missing, so "png" becomes ".png"; an empty
						// value makes BitmapExtension[0] throw IndexOutOfRangeException.
						if (this.BitmapExtension[0] != '.')
						{
							this.BitmapExtension = '.' + this.BitmapExtension;
						}
					}
				}
			}
			finally
			{
				// Closed on every path, so a file that fails to parse is not left open.
				xmlReader.Close();
			}

			// Tile counts round up: a width of 1000 with parts of 256 gives 1000/256 = 3,
			// remainder 232, so 4 columns; a height of 768 gives exactly 3 rows, 12 tiles in all.
			// A part size of 0 throws DivideByZeroException, and when BitmapSplit is false the
			// counts keep their earlier values.
			if (this.BitmapSplit)
			{
				if (this.TotalBitmapWidth % this.BitmapPartWidth != 0)
				{
					this.NumberOfBitmapsInWidth = (this.TotalBitmapWidth / this.BitmapPartWidth) + 1;
				}
				else
				{
					this.NumberOfBitmapsInWidth = this.TotalBitmapWidth / this.BitmapPartWidth;
				}
				if (this.TotalBitmapHeight % this.BitmapPartHeight != 0)
				{
					this.NumberOfBitmapsInHeight = (this.TotalBitmapHeight / this.BitmapPartHeight) + 1;
				}
				else
				{
					this.NumberOfBitmapsInHeight = this.TotalBitmapHeight / this.BitmapPartHeight;
				}
				this.NumberOfBitmaps = this.NumberOfBitmapsInWidth * this.NumberOfBitmapsInHeight;
			}
		}

		/// <summary>
		/// Uses the same early-stopping scan as the language file, matching draveDorMapVersion and
		/// draveDorMapName, and returns the name only when the version equals
		/// CURRENT_GPSMEMAP_VERSION and the name is non-empty; otherwise it returns null.
		/// </summary>
		public static string GetNameFromXml(string p_sMapXmlPath)
		{
			// Name to return
			string mapName = "";
			// Version
			string versionMap = "";

			XmlTextReader xmlReader = new XmlTextReader(p_sMapXmlPath);
			try
			{
				xmlReader.XmlResolver = null;
				xmlReader.Read();
				while (xmlReader.Read())
				{
					if (xmlReader.LocalName == "draveDorMapVersion")
					{
						versionMap = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (xmlReader.LocalName == "draveDorMapName")
					{
						mapName = draveDorUtils.LoadValueFromXml(ref xmlReader);
					}
					if (mapName != "" && versionMap != "")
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
			// Verifies version of the map
			if (versionMap == CURRENT_GPSMEMAP_VERSION && mapName != "")
			{
				return mapName;
			}
			return null;
		}
	}
}
