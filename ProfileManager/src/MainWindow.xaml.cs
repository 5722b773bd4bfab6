/*
 * Opens the import profiles window as a modal dialog, owned by the main window and given it as an
 * argument.
 */
using System.Windows;

namespace ProfileManager
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            new ImportProfilesWindow(this) { Owner = this }.ShowDialog();
        }
    }
}
