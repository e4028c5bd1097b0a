/*
 * Stores seven named string fields in one shared NameValueCollection, each property reading and
 * writing its own key.
 */
using System;
using System.Collections.Specialized;

namespace test
{
	[Serializable]
	public class FahrzeugData : NotifyItemBase
    {
		/// <summary>
		/// Every property and Values use this one instance, so edits made through Values show up in
		/// the properties.
		/// </summary>
		private NameValueCollection values = new NameValueCollection();

		public string Name
		{
			get { return values["Name"]; }
			set { values["Name"] = value; }
		}

		public string PLZ
		{
			get 
			{
				// Unlike the other getters, a missing key gives an empty string here rather than
				// null.
				if (values["PLZ"] == null) return "";
				else return values["PLZ"]; 
			}
			set { values["PLZ"] = value; }
		}

		public string Ort
		{
			get { return values["Ort"];}
			set { values["Ort"] = value; }
		}

		public string Marke
		{
			// Values returns the same collection, so this reads the same key.
			get { return Values["Marke"]; }
			set { values["Marke"] = value; }
		}

		public string Typ
		{
			get { return values["Typ"]; }
			set { values["Typ"] = value; }
		}

		public string PS
		{
			get { return values["PS"]; }
			set { values["PS"] = value; }
		}

		public string CreateTime
		{
			get { return values["CreateTime"]; }
			set { values["CreateTime"] = value; }
		}

		public NameValueCollection Values
		{
			get { return values; }
		}
	}
}
