// Stand-in for ActiveSync's application manager (ceappmgr.exe), a host program these machines lack.
// It is started with the path of an install.ini, reads it and reports what it would install to the
// device: on standard output and appended to ceappmgr.log in its working folder. It installs nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace CeAppMgrStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1 || !File.Exists(args[0]))
            {
                return Report("ceappmgr: no ini file: " + (args.Length > 0 ? args[0] : "(none)"), 1);
            }
            Dictionary<string, Dictionary<string, string>> ini = Read(args[0]);
            List<string> lines = new List<string>();
            lines.Add("ceappmgr: ini " + Path.GetFullPath(args[0]));
            Dictionary<string, string> manager;
            if (!ini.TryGetValue("ceappmanager", out manager) || !manager.ContainsKey("component"))
            {
                return Report(lines[0] + Environment.NewLine + "ceappmgr: no [CEAppManager] Component in the ini", 1);
            }
            foreach (string component in manager["component"].Split(','))
            {
                Dictionary<string, string> section;
                ini.TryGetValue(component.Trim().ToLowerInvariant(), out section);
                section = section ?? new Dictionary<string, string>();
                string description, cabs;
                section.TryGetValue("description", out description);
                section.TryGetValue("cabfiles", out cabs);
                lines.Add("ceappmgr: would install " + component.Trim() + " (" + description + "): " + cabs);
            }
            return Report(string.Join(Environment.NewLine, lines.ToArray()), 0);
        }

        static Dictionary<string, Dictionary<string, string>> Read(string path)
        {
            Dictionary<string, Dictionary<string, string>> ini = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> section = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = new Dictionary<string, string>();
                    ini[line.Substring(1, line.Length - 2).Trim().ToLowerInvariant()] = section;
                }
                else if (section != null && line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    section[line.Substring(0, eq).Trim().ToLowerInvariant()] = line.Substring(eq + 1).Trim();
                }
            }
            return ini;
        }

        static int Report(string text, int code)
        {
            Console.WriteLine(text);
            File.AppendAllText("ceappmgr.log", text + Environment.NewLine);
            return code;
        }
    }
}
