using HybridMailApp.Views;
using log4net;
using MaterialDesignThemes.Wpf;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace HybridMailApp
{
    public partial class App : Application
    {
        // Raw PDF file path from the printer import
        public static string PdfPath = string.Empty;
        public static string PdfPathImported = string.Empty;

        // Directory of loaded profiles
        public static string ProfileDirectory = string.Empty;

        public static string ThemeDirectory = string.Empty;

        public static string UserDirectory = string.Empty;

        // In app
        public static bool IsOldAPI = false;
        public static bool IsCustomTheme = false;

        private string relDirectory = string.Empty;

        // Instance of the logger class
        private static readonly ILog log = LogManager.GetLogger( typeof( App ) );

        /*
         * Initalise the app and any dependencies
         * */
        private void Application_Startup( object sender, StartupEventArgs e )
        {
            // Must run before the first log call; until log4net is configured from the app config,
            // log calls write nothing.
            log4net.Config.XmlConfigurator.Configure();

            log.Info( "        =============  Started Logging  =============        " );

            // Create the program folders

            string LocalDir = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Personal ),
                    "HybridMail2", "data" );

            // A failure anywhere in this block is only logged and startup goes on; directory
            // fields not yet reached keep their empty default.
            try
            {
                // First determine the relative directory of the application
                relDirectory = Path.GetDirectoryName( Assembly.GetEntryAssembly().Location );

                // Create the local directory if not already exist
                if ( !Directory.Exists( LocalDir ) )
                {
                    log.Info( " data directory does not exist - Creating...." );

                    Directory.CreateDirectory( LocalDir );

                    log.Info( " data directory created! " );
                }
                // This is to ensure incremental numbering occurs correctly after an update
                // Delete current files in Data directory
                else
                {
                    // Only top-level files are deleted, not subfolders. This runs before the
                    // printer import below, so a leftover file of the same name cannot make that
                    // copy fail. A file that can't be deleted (one still open, say) is logged and
                    // left, so the folder setup below still runs.
                    DirectoryInfo di = new DirectoryInfo( LocalDir );

                    foreach ( FileInfo file in di.GetFiles() )
                    {
                        try
                        {
                            file.Delete();
                        }
                        catch ( Exception ex )
                        {
                            log.Error( ex.Message );
                        }
                    }
                }

                // Create profile directorie like in data, deleting any profiles is not ideal

                string ProfileDir = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Personal ),
                    "HybridMail2", "profiles" );

                if ( Directory.Exists( ProfileDir ) )
                {
                    ProfileDirectory = ProfileDir;
                }
                else
                {
                    log.Info( " profile directory does not exist - Creating...." );

                    Directory.CreateDirectory( ProfileDir );

                    log.Info( " profile directory created! " );

                    ProfileDirectory = ProfileDir;
                }

                // Setup themes
                string ThemeDir = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Personal ),
                   "HybridMail2", "themes" );

                if ( Directory.Exists( ThemeDir ) )
                {
                    ThemeDirectory = ThemeDir;
                }
                else
                {
                    log.Info( " theme directory does not exist - Creating...." );

                    Directory.CreateDirectory( ThemeDir );

                    log.Info( " theme directory created! " );

                    ThemeDirectory = ThemeDir;
                }

                // Create default theme, always overwrite
                ThemeObject theme = new ThemeObject
                {
                    LogoFileName = "TALDAREN-Logo-Final.JPG",
                    PrimaryColour = "#811419",
                    SecondaryColour = "#811419"
                };

                string json = JsonConvert.SerializeObject( theme );

                // Replaced on every start, so changes made to default.json do not survive a
                // restart.
                File.WriteAllText( ThemeDir + "/default.json", json );

                // If a custom theme exists, set as default theme

                if ( File.Exists( ThemeDir + "/custom.json" ) )
                {
                    // Only the existence of custom.json is checked here; its content is not read.
                    IsCustomTheme = true;
                }

                // Setup User profiles
                string UserDir = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Personal ),
                   "HybridMail2", "users" );

                // Create the user profile dir if ot already exists
                if ( Directory.Exists( UserDir ) )
                {
                    UserDirectory = UserDir;
                }
                else
                {
                    log.Info( " user directory does not exist - Creating...." );

                    Directory.CreateDirectory( UserDir );

                    log.Info( " user directory created! " );

                    UserDirectory = UserDir;
                }
            }
            catch ( Exception ex )
            {
                log.Error( ex.Message );
            }

            // Get the arguments from the launch
            try
            {
                // Check to see if the application was launched by the printer import

                if ( e.Args != null && e.Args.Count() > 0 )
                {
                    // Only the first argument is used; any others are ignored.
                    PdfPath = e.Args[0];

                    log.Info( "Printer import detected ---- Path: " + PdfPath );

                    // Copy the PDF into the data directory

                    File.Copy( PdfPath, LocalDir + @"\" + Path.GetFileName( PdfPath ) );

                    // Set only after the copy succeeds; stays empty when the app starts without
                    // arguments.
                    PdfPathImported = LocalDir + @"\" + Path.GetFileName( PdfPath );
                }
            }
            catch ( Exception ex )
            {
                // Unlike folder setup, an import failure is shown to the user and rethrown, ending
                // startup.
                MessageBox.Show( ex.Message );
                if ( ex.InnerException != null )
                {
                    MessageBox.Show( ex.InnerException.ToString() );
                }
                throw;
            }
        }
    }
}
