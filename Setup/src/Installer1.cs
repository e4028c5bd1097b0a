/*
 * After the base commit runs, reads the default value of the machine's App Paths entry for
 * ceappmgr.exe and, if it is set, launches that program on install.ini in the TARGETDIR folder.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using Microsoft.Win32;
using System.Diagnostics;

namespace Setup
{
	/// <summary>
	/// RunInstaller(true) lets installer tools find and run this class.
	/// </summary>
	[RunInstaller(true)]
	public class Installer1 : Installer
	{
		private IContainer components = null;

		public Installer1() {
			InitializeComponent();
		}

		public override void Commit(System.Collections.IDictionary savedState) {
			Debug.WriteLine("Commit 1");
			base.Commit(savedState);
			Debug.WriteLine("Commit 2");

			// ActiveSync
			RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\microsoft\windows\currentversion\app paths\ceappmgr.exe");

			if (rk != null) {
				object rawValue = rk.GetValue(null);
				rk.Close();
				string value = rawValue != null ? rawValue.ToString() : null;
				
				// TARGETDIR is joined without a separator, so it must already end with one. The
				// quotes keep a path with spaces as one argument.
				string args = "\"" + this.Context.Parameters["TARGETDIR"] + "install.ini\"";
			

				if (value != null) {
					Process p = new Process();
					p.StartInfo.FileName = value;
					p.StartInfo.Arguments = args;
					p.StartInfo.WorkingDirectory = this.Context.Parameters["TARGETDIR"];
					p.StartInfo.UseShellExecute = true;
					p.Start();
					// Only the handle is released. The launched program keeps running, and Commit
					// does not wait for it.
					p.Dispose();
				}
			} else {
				Debug.WriteLine("No ActiveSync!!!");
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			components = new Container();
		}
	}
}
