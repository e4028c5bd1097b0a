/*
 * Holds one shared text value and raises TextChanged on every assignment, even when the value is
 * unchanged; the constructor's initial empty Text raises no event, since a new object has no
 * subscribers yet.
 */
using System;

namespace draveDor.Classes
{
	public class draveDorGpsLogger
	{
		private static draveDorGpsLogger instance = null;
		private static bool isInstanciated = false;

		public event EventHandler TextChanged;

		private string text;

		public static draveDorGpsLogger Instance
		{
			get
			{
				if (!isInstanciated)
				{
					instance = new draveDorGpsLogger();
					isInstanciated = true;
				}
				return instance;
			}
			private set
			{
				instance = value;
			}
		}

		public string Text
		{
			get
			{ 
				return text; 
			}
			set 
			{
				text = value;
				if (TextChanged != null)
				{
					TextChanged(this, new EventArgs());
				}
			}
		}

		public draveDorGpsLogger()
		{
			draveDorGpsLogger.Instance = this;
			this.Text = "";
		}
	}
}
