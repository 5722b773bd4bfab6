/*
 * Settings page for the signed-in user's mailing profiles and session. The profile combo box fills
 * itself on load from the user's profile directory, and a successful delete runs that load handler
 * again to refresh the list. Both read the user's email from SessionManager, so a session must be
 * set before either runs. Forget-user clears the session and goes to the login page, while cancel
 * returns to the file page.
 */
using HybridMailApp.DAL;
using HybridMailApp.DAL.Models;
using HybridMailApp.Infrastructure;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace HybridMailApp.Views.Pages
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : Page
    {
        /// <summary>
        /// This list is replaced as a whole on each load and is never edited in place.
        /// </summary>
        List<MailingProfile> profiles = new List<MailingProfile>();
        public Settings()
        {
            InitializeComponent();
        }

        private void ForgetUserButton_Click(object sender, RoutedEventArgs e)
        {
            SessionManager.CurrentSession = null;
            NavigationService.Navigate(new Uri("Views/Pages/Login.xaml", UriKind.Relative));
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("Views/Pages/File.xaml", UriKind.Relative));
        }

        private void DeleteProfileButton_Click(object sender, RoutedEventArgs e)
        {
            if (combo_profiles.SelectedValue != null)
            {
                // SelectedValue holds only the profile Name, set by the load handler's
                // SelectedValuePath, so the whole profile object is read from SelectionBoxItem
                // instead.
                MailingProfile selectedProfile = (MailingProfile)combo_profiles.SelectionBoxItem;
                if (MailingProfileManager.DeleteProfile(selectedProfile.Name, App.ProfileDirectory, SessionManager.CurrentSession.User.Email))
                {
                    MessageBox.Show(selectedProfile.Name + " Deleted");
                    // Reloads the list, so the deleted profile can't be chosen again.
                    Combo_profiles_Loaded(combo_profiles, e);
                }
                else
                {
                    MessageBox.Show("Error: Unable to find/delete profile");
                }
            }
        }

        private void Combo_profiles_Loaded(object sender, RoutedEventArgs e)
        {
            profiles = MailingProfileManager.GetProfiles(App.ProfileDirectory, SessionManager.CurrentSession.User.Email);
            combo_profiles.ItemsSource = profiles;
            combo_profiles.SelectedValuePath = "Name";
            combo_profiles.DisplayMemberPath = "Name";
        }
    }
}
