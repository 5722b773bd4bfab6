using System;
using System.Reflection;
using System.Windows;
using NovaPDFUtils;

namespace ProfileManager
{
    public partial class App : Application
    {
        public static ResourceDictionary _resources;
        public static string MajorVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString();
        public static LogMonitor LogMonitor = new LogMonitor();

        /// <summary>
        /// Empty: the settings service's client then uses its endpoint configuration alone.
        /// </summary>
        public static string Port = string.Empty;
        public static string RemoteAddress = string.Empty;

        /// <summary>
        /// The OEM id whose current settings imported presets are compared with.
        /// </summary>
        public static string OEMID = "0";

        public App()
        {
            _resources = new ResourceDictionary { Source = new Uri("pack://application:,,,/ProfileManager;component/Strings.xaml") };
        }
    }
}
