// Stand-in for the maker's utility library (not to be had here): the administrator check, the edition
// type, and a plain log writer.
using System;
using System.IO;
using System.Security.Principal;

namespace NovaPDFUtils
{
    public class NovaUtil
    {
        public enum EditionType
        {
        }

        public static NovaUtil Instance { get; } = new NovaUtil();

        /// <summary>
        /// Whether the program runs with administrator rights.
        /// </summary>
        public bool AdminMode
        {
            get { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); }
        }
    }

    /// <summary>
    /// Which modules log (a bit each), the module of this program, and whether logging is on at all.
    /// </summary>
    public class LogMonitor
    {
        public int LogModules;
        public int ModuleID;
        public bool IsEnabled;
    }

    public static class Utils
    {
        /// <summary>
        /// The log file that WriteLog appends to.
        /// </summary>
        public static string LogClient = Path.Combine(Path.GetTempPath(), "ProfileManager.log");

        /// <summary>
        /// Appends one line to the log when logging is on for the module.
        /// </summary>
        public static void WriteLog(int logModules, int moduleId, bool isEnabled, string logClient, string file, int line, string level, string message)
        {
            if (!isEnabled || (logModules & moduleId) == 0)
                return;
            File.AppendAllText(logClient, DateTime.Now.ToString("s") + " " + level + " " + file + ":" + line + " " + message + Environment.NewLine);
        }
    }
}
