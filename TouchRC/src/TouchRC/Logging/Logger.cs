using System;
using System.IO;
using TouchRC.Logic;
using TouchRC.Properties;
using TouchRC.MetadataCaching.Extensions;

namespace TouchRC.Logging
{
    /// <summary>
    /// Contains logging methods 
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Format and output a log message to a log file
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="args">Format arguments</param>
        public static void LogMessage(string message, params object[] args)
        {
            // Does nothing unless logging is on. Each call opens, writes and closes the file.
            if (AppSettings.Log)
            {
                string programDir = Path.Combine(ConfigSettings.ProgramDirectory.FullName, "Log");
                // One file per run, named yyyyMMddHHmm.txt from the application start time.
                FileInfo file = new FileInfo(Path.Combine(programDir,
                    AppSettings.ApplicationStartTime.ToString("yyyyMMddHHmm") + ".txt"));

                file.Directory.CheckDirectoryCreation();

                StreamWriter writer;
                try
                {
                    // Appends to an existing file, otherwise creates it. With FileShare.None, an
                    // open that fails, for example because another writer holds the file, is
                    // rethrown as "Log file locked".
                    if (File.Exists(file.FullName))
                    {
                        writer = new StreamWriter(new FileStream(file.FullName, FileMode.Append, FileAccess.Write, FileShare.None));
                    }
                    else
                    {
                        writer = new StreamWriter(new FileStream(file.FullName, FileMode.CreateNew, FileAccess.Write, FileShare.None));
                    }
                }
                catch
                {
                    throw new ApplicationException("Log file locked");
                }
                // message is a composite format string. Any literal braces in it must be doubled,
                // or string.Format throws; the file is closed either way.
                try
                {
                    writer.WriteLine(DateTime.Now.ToString() + ": " + string.Format(message, args));
                    writer.Flush();
                }
                finally
                {
                    writer.Close();
                }
            }
        }
    }
}
