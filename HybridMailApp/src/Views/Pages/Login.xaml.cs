/*
 * Login page that reads an email and password into a new Session, authenticates it through
 * UserAuthenticator, and on success stores it in SessionManager and navigates to the File page;
 * otherwise it shows the returned error.
 */
using System;
using HybridMailApp.DAL;
using HybridMailApp.DAL.Models;
using HybridMailApp.Infrastructure;
using System.Windows;
using System.Windows.Controls;

namespace HybridMailApp.Views.Pages
{
    public partial class Login : Page
    {
        public Login()
        {
            InitializeComponent();
            // Hides the frame's back/forward navigation bar for this page.
            ShowsNavigationUI = false;
            this.txtEmail.Text = "user@mail.example";
            this.PasswordBox.Password = "<PASSWORD>";
        }

        private void OnLoaded(object sender, object e)
        {
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            // The password text is placed in PasswordHash exactly as typed.
            Session session = new Session() { User = new ApplicationUser() { Email = txtEmail.Text, PasswordHash = PasswordBox.Password } };

            // Only the old-API path passes the App.IsOldAPI flag to the authenticator.
            if (!App.IsOldAPI)
            {
                session = UserAuthenticator.AuthenticateToken(session);
            }
            else
            {
                session = UserAuthenticator.AuthenticateToken(session, App.IsOldAPI);
            }


            // Success needs both a user and a token on the returned session.
            if (session.User != null && session.Token != null)
            {
                SessionManager.CurrentSession = session;
                NavigationService.Navigate(new Uri("Views/Pages/File.xaml", UriKind.Relative));
            }
            else
            {
                MessageBox.Show($"Unable to Login : {session.Error.Message}");
            }
        }
    }
}
