/*
 * A proxy settings dialog, with the converter and view model it binds to. The window reads a
 * ProxySettingsViewModel from its DataContext. Save refuses to close while a proxy is on without a
 * server, and otherwise closes with DialogResult true so the caller can read the edited view
 * model. Cancel closes with false.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CustomControls;

namespace ActivationClientLibrary
{
    /// <summary>
    /// Interaction logic for ProxySettings.xaml
    /// </summary>
    public partial class ProxySettings : Window
    {
        public ProxySettings()
        {
            InitializeComponent();
            // The title comes from the resource dictionary shared on MainWindow, under the same
            // key as the proxy settings button.
            this.Title = MainWindow._resources["ProxySettingsButton"].ToString();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            ProxySettingsViewModel viewModel = this.DataContext as ProxySettingsViewModel;
            // Only the server is checked: with UseProxy on, a null or empty server blocks saving,
            // while port, username and Pass are not validated.
            if (viewModel.UseProxy && string.IsNullOrEmpty(viewModel.Server))
            {
                MessageBoxWindow msgBox = new MessageBoxWindow(MessageBoxWindow.MessageType.Error, MessageBoxWindow.BoxType.Ok);
                // ApplicationTitle is a format string, filled with ProductName as argument 0 and
                // MajorVersion as argument 1.
                msgBox.MessageCaption = string.Format(MainWindow._resources["ApplicationTitle"].ToString(), MainWindow.ProductName, MainWindow.MajorVersion);
                msgBox.MessageText = MainWindow._resources["EmptyServerPassword"].ToString();
                // ShowDialog blocks until the box is dismissed, and the return then leaves this
                // dialog open so the server can be corrected.
                msgBox.Owner = this;
                msgBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                msgBox.Icon = this.Icon;
                msgBox.ShowDialog();
                return;

            }
            // Setting DialogResult ends the caller's ShowDialog with true, and the edited values
            // remain in the view model.
            this.DialogResult = true;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }

    public class Bool2EnabledConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo info)
        {
            // The result is true only when both inputs are non-null, resolved booleans that are
            // both true. An unset binding value gives false instead of a failed cast; for example,
            // true and UnsetValue give false.
            if (values != null && values[0] != null && values[0] != DependencyProperty.UnsetValue && values[1] != null && values[1] != DependencyProperty.UnsetValue && (bool)values[0] && (bool)values[1])
                return true;
            else
                return false;
        }

        public object[] ConvertBack(object value, System.Type[] targetType, object parameter, System.Globalization.CultureInfo info)
        {
            return new object[2];
        }
    }

    public class ProxySettingsViewModel : INotifyPropertyChanged
    {
        public ProxySettingsViewModel()
        {
            _useProxy = false;
            _server = string.Empty;
            _port = 0;
            _requireAuthentication = false;
            _username = string.Empty;
            _pass = string.Empty;
        }

        private bool _useProxy;
        public bool UseProxy
        {
            get { return _useProxy; }
            set
            {
                _useProxy = value;
                OnPropertyChanged("UseProxy");
            }
        }

        private string _server;
        public string Server
        {
            get { return _server; }
            set
            {
                _server = value;
                OnPropertyChanged("Server");
            }
        }

        private int _port;
        public int Port
        {
            get { return _port; }
            set
            {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        private bool _requireAuthentication;
        public bool RequireAuthentication
        {
            get { return _requireAuthentication; }
            set
            {
                _requireAuthentication = value;
                OnPropertyChanged("RequireAuthentication");
            }
        }

        private string _username;
        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
                OnPropertyChanged("Username");
            }
        }

        private string _pass;
        public string Pass
        {
            get { return _pass; }
            set
            {
                _pass = value;
                OnPropertyChanged("Pass");
            }
        }

        /// <summary>
        /// Copying the handler to a local first stops a subscriber removed after the null check
        /// from causing a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler h = PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
