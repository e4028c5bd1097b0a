/*
 * Starts the application: it first swaps in newly delivered resource DLLs for the de and en
 * folders, then records the current culture name and runs Form1.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Fluid.Controls;
using System.IO;


namespace test
{
    static class Program
    {
        public static string devicelanguage;

        [MTAThread]
        static void Main()
        {
            // app
            string path = Form1.StartFolder;
            // A res-xx.dll found at startup replaces that folder's current resources assembly: the
            // old file is deleted and the new one renamed into its place.
            string res_de = Path.Combine(path, "de\\res-de.dll");
            string res_d = Path.Combine(path, "de\\Drag Racing Mobile.resources.dll");
            string res_en = Path.Combine(path, "en\\res-en.dll");
            string res_e = Path.Combine(path, "en\\Drag Racing Mobile.resources.dll");
            
            if (File.Exists(res_de))
            {
                File.Delete(res_d);
                File.Move(res_de, res_d);
            }
            if (File.Exists(res_en))
            {
                File.Delete(res_e);
                File.Move(res_en, res_e);
            }

            // Stored once at startup, before Form1 is created.
            devicelanguage = CultureInfo.CurrentCulture.ToString();
            

            Application.Run(new Form1());
        }
    }
}
