/*
 * A form that exists only to carry localized string resources. A single static instance is created
 * when the class is first used. Its constructor sets the UI culture for the app: the configured
 * language if one is set, otherwise German systems stay German and every other culture switches to
 * en-us. GetString then looks names up through that instance's ResourceManager and returns an
 * empty string instead of failing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Fluid.Controls;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using System.Resources;

namespace test
{
    public class Language : Form
    {
        private string initallanguage = CultureInfo.CurrentUICulture.Name;
        ResourceManager res;
        private IContainer components = null;
        private MainMenu mainMenu1;

        /// <summary>
        /// Makes locale the UI culture of this thread and of threads started later.
        /// </summary>
        public static void SetDefaultUICulture(CultureInfo locale)
        {
            // A null locale is rejected with an ArgumentException.
            if (locale == null)
            {
                throw new ArgumentException("locale");
            }

            CultureInfo.DefaultThreadCurrentUICulture = locale;
            System.Threading.Thread.CurrentThread.CurrentUICulture = locale;
        }

        public Language()
        {
            InitializeComponent();

            if (Config.instance.language.Length == 0)
            {
                initallanguage = CultureInfo.CurrentUICulture.Name;
                // For example, a de-AT system keeps its own culture, while fr-FR is switched to
                // en-us.
                if (initallanguage.Substring(0, 2).ToLower() != "de")
                    SetDefaultUICulture(new CultureInfo("en-us"));
            }
            else
            {
                SetDefaultUICulture(new CultureInfo(Config.instance.language));
            }
            // Lookups without an explicit culture use the thread's current UI culture at lookup
            // time.
            res = new ResourceManager(typeof(Language));
        }

        public static string GetMultilineString(string name)
        {
            string s = GetString(name);
            // Turns each two-character backslash-n sequence in the resource text into a real line
            // break.
            s = s.Replace(@"\n", "\n");

            return s;
        }

        public static string GetString(string name)
        {
            return GetString(name, null );
        }
        
        public static string GetString(string name, CultureInfo ci)
        {
            string s = "";
            try
            {
                if (ci==null)
                    s = m_instance.res.GetString(name);
                else
                    s = m_instance.res.GetString(name, ci);
                // Missing or empty entries are logged and come back as an empty string. Lookup
                // exceptions are logged too and also give an empty string.
                if (s == null || s.Length == 0)
                {
                    Debug.WriteLine("Language GetString " + name + " liefert leeren String!!!");
                    s = "";
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }
            return s;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Language));
            this.mainMenu1 = new MainMenu();
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Menu = this.mainMenu1;
            this.Name = "Language";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The constructor runs in this static initializer, so Config.instance must be usable
        /// before the first GetString call.
        /// </summary>
        private static Language m_instance = new Language();

    }
}
