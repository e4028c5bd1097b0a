using System;
using System.IO;
using System.Windows.Forms;
using draveDor.Classes;
using draveDor.UI.Forms;
using draveDor.Utils;

namespace draveDor
{
	/// <summary>
	/// Start: loads the language that ships with the program, then runs the splash, which starts the rest.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			draveDorLanguage.Instance.LoadLanguage(Path.Combine(Path.Combine(draveDorUtils.ApplicationDirectory, "Languages"), "english.language.xml"));
			Application.Run(new draveDorMainForm());
			// Closing the splash ends the program, with the refresh threads the screens leave running.
			Environment.Exit(0);
		}
	}
}
