using HybridMailApp.Infrastructure;
using MahApps.Metro.Controls;
using System;
using System.Windows;

namespace HybridMailApp.Views.Process
{
    /// <summary>
    /// The main window: the pages select its tabs, and its frame starts on Login.
    /// </summary>
    public partial class ProcessView2 : MetroWindow
    {
        public ProcessView2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Settings reads the signed-in session, so it opens only while there is one.
        /// </summary>
        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            if (SessionManager.CurrentSession != null)
                MainFrame.Navigate(new Uri("/Views/Pages/Settings.xaml", UriKind.Relative));
        }
    }
}
