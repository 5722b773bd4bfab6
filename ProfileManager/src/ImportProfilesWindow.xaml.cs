/*
 * Lets the user choose an exported profile file and lists what it holds for import. The
 * constructor binds the window to itself and sets the defaults. The browse handler stores the
 * chosen path in FileName and calls ReadImportFile, and enables OK only when that call returns
 * true. ReadImportFile picks the format from the extension. An .nve file is read with IniParser.
 * For an .nvd file the service client supplies profiles, public presets and private presets, and
 * each one is marked with a status by comparing its last-save time against the current store.
 * ProfilesList and the list view are filled side by side with the same ImportProfile objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.VisualStyles;
using Microsoft.Win32;
using CustomControls;
using NovaPDFUtils;
using ServiceClient;
using System.ComponentModel;
using System.IO;

namespace ProfileManager
{
    public partial class ImportProfilesWindow : Window, INotifyPropertyChanged
    {
        #region Fields

        MainWindow parent;
        /// <summary>
        /// Set for each .nve file read and kept afterwards.
        /// </summary>
        IniParser parser;
        List<ImportProfile> profilesList;
        string fileName;
        bool isAdminMode = false;
        bool importAllPresets = false;
        bool importAsCurrentUser = false;
        Version importingVersion = Version.None;
        /// <summary>
        /// Static flag shared by every instance; the constructor sets it to true and nothing in
        /// this class sets it back.
        /// </summary>
        public static bool IsOpened = false;
        /// <summary>
        /// Created on the first .nvd read and then reused by every later read in this window.
        /// </summary>
        ServiceClient.WAFService.WAFServiceContract client;

        private Dictionary<Guid, Guid> modifiedPresets;
        private Dictionary<Guid, Guid> saveMergeAssociation;

        #endregion
  
        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name, which refreshes bindings because the window
        /// is its own DataContext; it does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public List<ImportProfile> ProfilesList
        {
            get { return profilesList; }
            // Replacing the list notifies bindings, but adding to or clearing it does not, because
            // List raises no change events.
            set { profilesList = value; OnPropertyChanged("ProfilesList"); }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; OnPropertyChanged("FileName"); }
        }

        public bool IsAdminMode
        {
            get { return isAdminMode; }
            set { isAdminMode = value; OnPropertyChanged("IsAdminMode"); }
        }

        public bool ImportAllPresets
        {
            get { return importAllPresets; }
            set { importAllPresets = value; OnPropertyChanged("ImportAllPresets"); }
        }

        public bool ImportAsCurrentUser
        {
            get { return importAsCurrentUser; }
            set { importAsCurrentUser = value; OnPropertyChanged("ImportAsCurrentUser"); }
        }

        /// <summary>
        /// Set by ReadImportFile from the extension and, for .nvd files, from the database version
        /// the service reports.
        /// </summary>
        public Version ImportingVersion
        {
            get { return importingVersion; }
            set { importingVersion = value; OnPropertyChanged("ImportingVersion"); }
        }

        #endregion

        public ImportProfilesWindow(MainWindow parent)
        {
            InitializeComponent();
            // XAML bindings resolve against this window's properties, so the setters below must
            // run after this line to reach the UI.
            DataContext = this;
            this.parent = parent;
            ProfilesList = new List<ImportProfile>();
            IsAdminMode = NovaUtil.Instance.AdminMode;
            // Both profile-type buttons start disabled, and nothing in this class enables them.
            this.PublicProfileButton.IsEnabled = false;
            this.PrivateProfileButton.IsEnabled = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The resource string is a format pattern that receives App.MajorVersion as its first
            // argument.
            this.Title = string.Format(App._resources["ImportProfilesWindowTitle"].ToString(), App.MajorVersion);

            ImportProfilesWindow.IsOpened = true;

            // These setters run after DataContext is set, so the bound check boxes show the new
            // values; this overrides the field default for ImportAllPresets, which becomes true.
            this.ImportAsCurrentUser = false;
            this.ImportAllPresets = true;
            Icon = parent.Icon;
        }

        #region Methods

        private void BrowseImportFileButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // The filter has three entries, and the first shows both extensions together.
                openFileDialog.Filter = "All versions |*.nve;*.nvd|Versions 5-7 |*.nve|Versions 8-9-10 |*.nvd";

                if (openFileDialog.ShowDialog() == true)
                {
                    // A new StackFrame with file info supplies the source file name and line
                    // number for the log entry.
                    Utils.WriteLog(App.LogMonitor.LogModules, App.LogMonitor.ModuleID, App.LogMonitor.IsEnabled, Utils.LogClient,
                                   Path.GetFileName(new StackFrame(true).GetFileName()), new StackFrame(true).GetFileLineNumber(),
                                   "INFO", "BrowseImportFileButton_Click: user selected " + openFileDialog.FileName);
                    this.FileName = openFileDialog.FileName;
                    // OK is enabled only on success. If the dialog is cancelled, OK keeps whatever
                    // state it had.
                    if (this.ReadImportFile())
                        this.OkButton.IsEnabled = true;

                }

                Utils.WriteLog(App.LogMonitor.LogModules, App.LogMonitor.ModuleID, App.LogMonitor.IsEnabled, Utils.LogClient,
                                   Path.GetFileName(new StackFrame(true).GetFileName()), new StackFrame(true).GetFileLineNumber(),
                                   "INFO", "BrowseImportFileButton_Click: end");
            }
            catch (Exception)
            {
                MessageBoxWindow error = new MessageBoxWindow(MessageBoxWindow.MessageType.Error, MessageBoxWindow.BoxType.OK)
                {
                    MessageCaption = this.Title,
                    MessageText = App._resources["ErrorLoadingImportFile"].ToString(),
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    Icon = this.Icon
                };

                error.ShowDialog();
            }
        }


        /// <summary>
        /// Returns false only when the file does not exist or the service returns no profiles.
        /// Other failures come out as exceptions, which the caller handles.
        /// </summary>
        private bool ReadImportFile()
        {

            Utils.WriteLog(App.LogMonitor.LogModules, App.LogMonitor.ModuleID, App.LogMonitor.IsEnabled, Utils.LogClient,
                                   Path.GetFileName(new StackFrame(true).GetFileName()), new StackFrame(true).GetFileLineNumber(),
                                   "INFO", "BrowseImportFileButton_Click: before ProfilesList.Clear()");
            // Exceptions from clearing are swallowed so that reading still goes ahead. Clearing
            // happens before the existence check, so a missing file also empties the view.
            try
            {
                this.ProfilesList.Clear();
            }
            catch (Exception) { }

            Utils.WriteLog(App.LogMonitor.LogModules, App.LogMonitor.ModuleID, App.LogMonitor.IsEnabled, Utils.LogClient,
                                   Path.GetFileName(new StackFrame(true).GetFileName()), new StackFrame(true).GetFileLineNumber(),
                                   "INFO", "BrowseImportFileButton_Click: before PublicProfilesListView.Items.Clear()");
            try
            {
                this.PublicProfilesListView.Items.Clear();
            }
            catch (Exception) { }

            // OK stays disabled until the caller sees a successful return.
            this.OkButton.IsEnabled = false;

            if (File.Exists(FileName))
            {
                // The format is chosen by the extension alone, ignoring case as Windows names do, so
                // "X.NVE" reads as an .nve file.
                if (FileName.EndsWith(".nve", StringComparison.OrdinalIgnoreCase))
                {
                    ImportingVersion = Version.Version7;
                }
                else if (FileName.EndsWith(".nvd", StringComparison.OrdinalIgnoreCase))
                {
                    // When App.Port is set, the client uses the named binding with
                    // App.RemoteAddress. Otherwise it uses the binding's configured endpoint.
                    if (client == null)
                        if (App.Port != null && App.Port != String.Empty)
                            client = new ServiceClient.WAFService.WAFServiceContractClient("BasicHttpBinding_WAFServiceContract", App.RemoteAddress);
                        else
                            client = new ServiceClient.WAFService.WAFServiceContractClient("BasicHttpBinding_WAFServiceContract");

                    string dbVersion = client.GetDBVersionCustomPath(FileName);
                    // An empty or null version means Version8. A version string starting with '9'
                    // means Version9GdiPlin, and any other non-empty string means
                    // Version10Universal.
                    if (string.IsNullOrEmpty(dbVersion))
                        ImportingVersion = Version.Version8;
                    else
                        ImportingVersion = ((dbVersion.StartsWith("9")) ? Version.Version9GdiPlin : Version.Version10Universal);
                }

                if (ImportingVersion == Version.Version7)
                {
                    Utils.WriteLog(App.LogMonitor.LogModules, App.LogMonitor.ModuleID, App.LogMonitor.IsEnabled, Utils.LogClient,
                                   Path.GetFileName(new StackFrame(true).GetFileName()), new StackFrame(true).GetFileLineNumber(),
                                   "INFO", "BrowseImportFileButton_Click: before IniParser");
                    parser = new IniParser(FileName);
                    foreach (KeyValuePair<string, bool> profile in parser.profiles)
                    {
                        ImportProfile importProfile = new ImportProfile
                        {
                            ToBeImported = true,
                            ProfileName = profile.Key,
                            IsPublic = profile.Value,
                            IsProfile = true
                        };
                        // Adding to both ProfilesList and the list view keeps them holding the
                        // same objects in the same order.
                        ProfilesList.Add(importProfile);
                        this.PublicProfilesListView.Items.Add(importProfile);

                        IniParser.SectionPair secPair = new IniParser.SectionPair();
                        secPair.Key = "PublicProfile";
                        secPair.Section = importProfile.ProfileName;

                        // Looks up the "PublicProfile" key in the section named after the profile.
                        // Only the exact text "1" makes the profile public. A missing key makes
                        // the dictionary indexer throw, and the caller's catch then shows the load
                        // error.
                        importProfile.IsPublic = parser.keyPairs[secPair] == "1";
                    }
                }
                else
                {
                    // Profiles are read first. If this call returns null, the whole read is
                    // treated as failed, although preset lists could still exist in the file.
                    Collection<ServiceClient.WAFService.Preset> profiles = client.GetAllPublicProfilesCustomPath(FileName);
                   
                    // The lists were already cleared, so the window shows nothing and OK stays
                    // disabled.
                    if (profiles == null)
                    {
                        MessageBoxWindow error = new MessageBoxWindow(MessageBoxWindow.MessageType.Error, MessageBoxWindow.BoxType.OK)
                        {
                            MessageCaption = this.Title,
                            MessageText = App._resources["ImportFromNetworkError"].ToString(),
                            Owner = this,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner,
                            Icon = this.Icon
                        };

                        error.ShowDialog();

                        return false;
                    }

                    foreach (ServiceClient.WAFService.Preset preset in profiles)
                    {
                        // The owner's name and domain are looked up in the file's own store, not
                        // in the current one.
                        ServiceClient.WAFService.User user = client.GetUserCustomPath(preset.Owner, FileName);
                        ImportProfile importProfile = new ImportProfile
                        {
                            ToBeImported = true,
                            ProfileName = preset.Name,
                            IsPublic = true,
                            ID = preset.Id,
                            IsProfile = true,
                            UserId = preset.Owner,
                            UserName = user.Name,
                            Domain = user.Domain,
                            Data = preset.Data,
                            IsVendor = preset.IsVendor,
                            LastSave = preset.LastSave
                        };

                        // A preset with the same ID in the current store gets a status from
                        // comparing last-save times. For example, 200 in the file against 150
                        // current gives Newer, and 150 against 200 gives Older. A preset with no
                        // match is New.
                        if (client.GetPreset(importProfile.ID, App.OEMID) != null)
                        {
                            long lastSaveImport = client.GetLastSaveDateCustomPath(importProfile.ID, FileName);
                            long lastSaveCurrent = client.GetLastSaveDate(importProfile.ID, App.OEMID);

                            if (lastSaveImport > lastSaveCurrent)
                                importProfile.Status = Status.Newer;
                            else if (lastSaveImport < lastSaveCurrent)
                                importProfile.Status = Status.Older;
                            else
                                importProfile.Status = Status.Unchanged;
                        }
                        else
                        {
                            importProfile.Status = Status.New;
                        }

                        ProfilesList.Add(importProfile);
                        this.PublicProfilesListView.Items.Add(importProfile);
                    }

                    // Public presets start unchecked, unlike the profiles above.
                    profiles = client.GetAllPublicPresetsCustomPath(FileName);
                    if (profiles != null)
                    {
                        foreach (ServiceClient.WAFService.Preset preset in profiles)
                        {
                            ServiceClient.WAFService.User user = client.GetUserCustomPath(preset.Owner, FileName);
                            ImportProfile importProfile = new ImportProfile
                            {
                                ToBeImported = false,
                                ProfileName = preset.Name,
                                IsPublic = true,
                                ID = preset.Id,
                                IsProfile = false,
                                UserId = preset.Owner,
                                UserName = user.Name,
                                Domain = user.Domain,
                                Data = preset.Data,
                                IsVendor = preset.IsVendor,
                                LastSave = preset.LastSave
                            };

                            // Vendor presets are skipped entirely and never reach either list.
                            if (!importProfile.IsVendor)
                            {
                                if (client.GetPreset(importProfile.ID, App.OEMID) != null)
                                {
                                    long lastSaveImport = client.GetLastSaveDateCustomPath(importProfile.ID, FileName);
                                    long lastSaveCurrent = client.GetLastSaveDate(importProfile.ID, App.OEMID);

                                    if (lastSaveImport > lastSaveCurrent)
                                        importProfile.Status = Status.Newer;
                                    else if (lastSaveImport < lastSaveCurrent)
                                        importProfile.Status = Status.Older;
                                    else
                                        importProfile.Status = Status.Unchanged;
                                }
                                else
                                {
                                    importProfile.Status = Status.New;
                                }

                                ProfilesList.Add(importProfile);
                                this.PublicProfilesListView.Items.Add(importProfile);
                            }
                        }
                    }

                    profiles = client.GetAllPrivatePresetsCustomPath(FileName, Guid.Empty);
                    if (profiles != null)
                    {
                        foreach (ServiceClient.WAFService.Preset preset in profiles)
                        {
                            ServiceClient.WAFService.User user = client.GetUserCustomPath(preset.Owner, FileName);
                            ImportProfile importProfile = new ImportProfile
                            {
                                ToBeImported = false,
                                ProfileName = preset.Name,
                                IsPublic = false,
                                ID = preset.Id,
                                IsProfile = preset.IsProfile,
                                UserId = preset.Owner,
                                UserName = user.Name,
                                Domain = user.Domain,
                                Data = preset.Data,
                                IsVendor = preset.IsVendor,
                                LastSave = preset.LastSave
                            };
                            if (preset.IsProfile)
                            {
                                importProfile.ToBeImported = true;
                            }
                            if (client.GetPreset(importProfile.ID, App.OEMID) != null)
                            {
                                long lastSaveImport = client.GetLastSaveDateCustomPath(importProfile.ID, FileName);
                                long lastSaveCurrent = client.GetLastSaveDate(importProfile.ID, App.OEMID);

                                if (lastSaveImport > lastSaveCurrent)
                                    importProfile.Status = Status.Newer;
                                else if (lastSaveImport < lastSaveCurrent)
                                    importProfile.Status = Status.Older;
                                else
                                    importProfile.Status = Status.Unchanged;
                            }
                            else
                            {
                                importProfile.Status = Status.New;
                            }

                            this.ProfilesList.Add(importProfile);
                            this.PublicProfilesListView.Items.Add(importProfile);
                        }
                    }
                }
            }
            else
            {
                // A path that no longer exists shows a not-found error and returns false, leaving
                // both lists empty.
                MessageBoxWindow error = new MessageBoxWindow(MessageBoxWindow.MessageType.Error, MessageBoxWindow.BoxType.OK)
                {
                    MessageCaption = this.Title,
                    MessageText = App._resources["FileNotFoundError"].ToString(),
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    Icon = this.Icon
                };
                error.ShowDialog();
                this.OkButton.IsEnabled = false;
                return false;
            }
            // True is returned even when the file held no entries.
            return true;
        }
        #endregion




    }


    
}
