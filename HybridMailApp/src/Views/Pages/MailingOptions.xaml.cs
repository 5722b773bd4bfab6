/*
 * A WPF page where the user picks the mailing options for a print job and can save or reuse named
 * option profiles. Toggle handlers write to Job as they change, and UpdateJob copies the combo box
 * selections into Job when the user continues. Only when all six combos have a selection is Job
 * placed in the session and the Schedule page opened. Page_Loaded shows the panels that enforced
 * rules name, loads default lists into the session when needed and builds the saved-profile panel.
 * Clicking a saved profile writes its stored indexes back into the controls.
 */
using HybridMailApp.DAL;
using HybridMailApp.DAL.Models;
using HybridMailApp.Helpers;
using HybridMailApp.Infrastructure;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HybridMailApp.Views.Pages
{
    /// <summary>
    /// Interaction logic for MailingOptions.xaml
    /// </summary>
    public partial class MailingOptions : Page
    {
        /// <summary>
        /// The toggle handlers fill this as they fire, and UpdateJob fills it when the user
        /// continues, so it holds the page state before it reaches the session.
        /// </summary>
        public JobDTO Job { get; set; }

        public List<PaperSize> PaperSizes { get; set; }

        public PaperSize PaperSize { get; set; } = new PaperSize();

        public MailingOptions()
        {
            InitializeComponent();
            ((MetroTabItem)((MetroWindow)System.Windows.Application.Current.MainWindow).FindName("MailingOptionsTab")).IsSelected = true;
            Job = new JobDTO();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Job is filled before the checks, so a failed check still leaves Job updated, but it
            // is not passed on to the session.
            this.UpdateJob();

            // The checks run in a fixed order, and only the first empty combo is reported.
            if (this.combo_papersizes.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Please select a papersize");
                return;
            }

            if (this.combo_envelope.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Please select an envelope");
                return;
            }

            if (this.combo_paperweight.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Please select a paperweight");
                return;
            }

            if (this.combo_pagesperpack.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Please select pages per pack");
                return;
            }

            if (this.combo_tariff.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Please select a tariff");
                return;
            }

            if (this.combo_businessreturnenvelope.SelectedIndex == -1)
            {
                System.Windows.MessageBox.Show("Please select a BRE");
                return;
            }

            // This point is reached only when every combo has a selection.
            SessionManager.CurrentSession.Job = this.Job;

            this.NavigationService.Navigate(new Uri("Views/Pages/Schedule.xaml", UriKind.Relative));
        }

        private void UpdateJob()
        {
            // Ids are combo positions, not the SelectedValue paths the Loaded handlers set;
            // picking the third paper size stores 2.
            Job.PaperSizeId = this.combo_papersizes.SelectedIndex;
            Job.EnvelopeSizeId = this.combo_envelope.SelectedIndex;
            Job.PaperweightId = this.combo_paperweight.SelectedIndex;
            // Pages per pack is one more than the index, so the first item gives 1; saved profiles
            // keep the raw index instead.
            Job.PagesPerPack = this.combo_pagesperpack.SelectedIndex + 1;
            Job.BRE = this.combo_businessreturnenvelope.SelectedIndex;
            Job.TariffId = this.combo_tariff.SelectedIndex;
            Job.JobStatusId = 3;
            Job.JobTypeId = 1;
            // Needs a logged-in user in the session.
            Job.OrganisationId = SessionManager.CurrentSession.User.OrganisationId;
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            // Goes back without storing Job in the session.
            this.NavigationService.Navigate(new Uri("Views/Pages/File.xaml", UriKind.Relative));
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not just this page.
            System.Windows.Application.Current.Shutdown();
        }

        private void tog_colour_Checked(object sender, RoutedEventArgs e)
        {
            // The label text and Job.IsColour are kept in step by this pair of handlers.
            this.colourlabel.Content = "Colour";
            this.Job.IsColour = true;
        }

        private void tog_simplex_Checked(object sender, RoutedEventArgs e)
        {
            // The label and Job.IsDuplex are kept in step; Combo_pagesperpack_SelectionChanged can
            // also switch this off.
            this.simplexlabel.Content = "Both sides (duplex)";
            this.Job.IsDuplex = true;
        }

        private void tog_simplex_Unchecked(object sender, RoutedEventArgs e)
        {
            this.simplexlabel.Content = "Single side (simplex)";
            this.Job.IsDuplex = false;
        }

        private void tog_colour_Unchecked(object sender, RoutedEventArgs e)
        {
            this.colourlabel.Content = "Black White";
            this.Job.IsColour = false;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Rules are applied only in non-demo sessions on the new API. They can only make
            // panels visible and never hide them.
            if (!SessionManager.CurrentSession.DemoSession && !App.IsOldAPI)
            {
                List<StackPanel> controls = new List<StackPanel>();

                // The panels are gathered once so that each rule can search the same list.
                foreach (StackPanel ctl in UIHelper.FindVisualChildren<StackPanel>(this))
                {
                    controls.Add(ctl);
                }

                var uirules = RuleSetParser.GetUIRules(SessionManager.CurrentSession.RuleSet);
                
                foreach (Rule rule in uirules)
                {
                    if (rule.ScreenName == "MailingOptions")
                    {
                        if (
                            !SessionManager.CurrentSession.DemoSession)
                        {
                            // A rule whose control name no panel carries is skipped; where two
                            // panels share it, the first is used.
                            if (controls.FirstOrDefault(ctl => ctl.Name == rule.ControlType) != null)
                            {
                                StackPanel ctrl = controls.FirstOrDefault(ctl => ctl.Name == rule.ControlType);
                                if (rule.IsEnforced)
                                {
                                    ctrl.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                }

            }

            // When the envelope combo has no items, the session gets default paper size,
            // paperweight and envelope lists, which the combo Loaded handlers bind to.
            if (combo_envelope.Items.Count == 0)
            {
                SessionManager.CurrentSession.PaperSizes = DAL.Models.PaperSizeExtension.Defaults();
                SessionManager.CurrentSession.Paperweights = DAL.Models.PaperweightExtension.Defaults();
                SessionManager.CurrentSession.EnvelopeSizes = DAL.Models.EnvelopeSizeExtension.Defaults();
            }

            UpdateProfileStack();
        }

        /// <summary>
        /// Rebuilds the saved-profile panel from the profiles stored for the current user's email.
        /// It runs on load, after a profile is applied and after one is saved.
        /// </summary>
        private void UpdateProfileStack()
        {
            // Sets the profile directory that the calls taking only an email use.
            new MailingProfileManager(SessionManager.CurrentSession.User.Email, App.ProfileDirectory);
            var profiles = MailingProfileManager.GetProfiles(SessionManager.CurrentSession.User.Email);

            // Removes every child except the last, which stays at the end; the panel must have at
            // least one child, or the count of -1 is out of range.
            this.savedprofiles.Children.RemoveRange(0, savedprofiles.Children.Count - 1);

            foreach (MailingProfile mp in profiles)
            {
                StackPanel profilestack = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Vertical, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, Margin = new System.Windows.Thickness(0, 0, 20, 0) };

                MaterialDesignThemes.Wpf.PackIcon icon = new MaterialDesignThemes.Wpf.PackIcon()
                {  Kind = MaterialDesignThemes.Wpf.PackIconKind.FileDocumentOutline,
                    Width = 50,
                    Height = 50,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                };

                TextBlock profilelabel = new TextBlock() { Text = mp.Name,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center
                };

                Separator separator = new System.Windows.Controls.Separator();

                profilestack.Children.Add(icon);
                profilestack.Children.Add(profilelabel);
                // Each rebuild makes new panels, so every panel gets this handler exactly once.
                profilestack.MouseLeftButtonDown += ProfileStack_MouseLeftButtonDown;

                // Both are inserted at index 0, so the separator comes before its panel and the
                // list ends up reversed: profiles A then B give separator, B, separator, A, then
                // the kept child.
                this.savedprofiles.Children.Insert(0, profilestack);
                this.savedprofiles.Children.Insert(0, separator);

               
            }

           savedprofiles.UpdateLayout();

        }

        private void ProfileStack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The profile name is read back from the panel's TextBlock and used to look the
            // profile up again.
            var label =((StackPanel)sender).Children.OfType<TextBlock>().FirstOrDefault();

            string profilename = label.Text;

            // Names are matched exactly; First throws if no stored profile has that name any more.
            MailingProfile requestedprofile = MailingProfileManager.GetProfiles(SessionManager.CurrentSession.User.Email).Where(pf => pf.Name == profilename).First();
            UpdateUIWithProfile(requestedprofile);
        }

        private void UpdateUIWithProfile(MailingProfile requestedprofile)
        {
            // Stored values are combo indexes, so they only line up with the current list order;
            // setting an index raises the matching SelectionChanged handlers.
            this.combo_papersizes.SelectedIndex = requestedprofile.PapersizeId;
            this.combo_paperweight.SelectedIndex = requestedprofile.PaperweightId;
            this.combo_envelope.SelectedIndex = requestedprofile.EnvelopeId;
            this.combo_tariff.SelectedIndex = requestedprofile.PostageId;
            // Setting pages per pack can switch duplex off for an odd count. The profile's duplex
            // flag is applied below, after this, so the profile value is the one that stays.
            this.combo_pagesperpack.SelectedIndex = requestedprofile.PagesPerPack;
            this.combo_businessreturnenvelope.SelectedIndex = requestedprofile.BREId;

            if (requestedprofile.Colour)
            {
                // Changing IsChecked fires the toggle handlers, which update the label and Job;
                // setting it to the value it already has fires nothing.
                this.tog_colour.IsChecked = true;
            }
            else
            {
                this.tog_colour.IsChecked = false;
            }

            if (requestedprofile.Duplex)
            {
                this.tog_simplex.IsChecked = true;
            }
            else
            {
                this.tog_simplex.IsChecked = false;
            }

            this.mailoptionsheader.Header = "Mail Options - Using Profile: " + requestedprofile.Name;

            // Rebuilds the panel so that it shows the latest stored profiles.
            UpdateProfileStack();
        }

        /// <summary>
        /// Saves the current selections as a named profile. It first makes sure a profiles folder
        /// for the user's email exists under the Documents folder.
        /// </summary>
        private async void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            MetroWindow window = (MetroWindow)System.Windows.Application.Current.MainWindow;


            #region get user folder and create if it doesnt exist
            //Get the user folder from the documents folder
            string userfolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "HybridMail2", "profiles", SessionManager.CurrentSession.User.Email);

            if (!Directory.Exists(userfolder))
            {
                Directory.CreateDirectory(userfolder);
            }
            #endregion
            string result = await window.ShowInputAsync("Please enter a profile name", "Profile name");
            // A cancelled dialog returns null, and then nothing is saved.
            if (result != null)
            {
                // Duplicate names are rejected with an exact, case-sensitive match, so the click
                // lookup by name finds one profile.
                if (MailingProfileManager.GetProfiles(SessionManager.CurrentSession.User.Email).Where(pf => pf.Name == result).FirstOrDefault() != null)
                {
                    MessageBox.Show("There is already a profile with this name. Please choose an alternative name.");
                    return;
                }

                // Raw indexes are saved, including -1 for an empty combo, and pages per pack is
                // saved as its index. The toggles' IsChecked is cast to bool, so they must not be
                // in the null state.
                MailingProfileManager.SaveProfile(new MailingProfile()
                {
                    Name = result,
                    PapersizeId = this.combo_papersizes.SelectedIndex,
                    EnvelopeId = this.combo_envelope.SelectedIndex,
                    PaperweightId = this.combo_paperweight.SelectedIndex,
                    PostageId = this.combo_tariff.SelectedIndex,
                    PagesPerPack = this.combo_pagesperpack.SelectedIndex,
                    Colour = (bool)this.tog_colour.IsChecked,
                    Duplex = (bool)this.tog_simplex.IsChecked,
                    BREId = this.combo_businessreturnenvelope.SelectedIndex,
                }, SessionManager.CurrentSession.User.Email);

                UpdateProfileStack();
            }
        }
      

        private void combo_papersizes_Loaded(object sender, RoutedEventArgs e)
        {
            // Binds the session list, which Page_Loaded may have set to the defaults.
            this.combo_papersizes.ItemsSource = SessionManager.CurrentSession.PaperSizes;
            this.combo_papersizes.SelectedValuePath = "PaperSizeId";
            this.combo_papersizes.DisplayMemberPath = "Name";
        }

        private void combo_paperweight_Loaded(object sender, RoutedEventArgs e)
        {
            this.combo_paperweight.ItemsSource = SessionManager.CurrentSession.Paperweights;
            this.combo_paperweight.SelectedValuePath = "PaperWeightId";
            this.combo_paperweight.DisplayMemberPath = "Name";
        }

        private void combo_envelope_Loaded(object sender, RoutedEventArgs e)
        {
            this.combo_envelope.ItemsSource = SessionManager.CurrentSession.EnvelopeSizes;
            this.combo_envelope.SelectedValuePath = "EnvelopeId";
            this.combo_envelope.DisplayMemberPath = "Name";
        }

        private void Combo_pagesperpack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the item's text as a number, so the items must be ComboBoxItems with numeric
            // content; 3 pages gives 3 % 2 = 1, which forces single-sided printing.
            if (combo_pagesperpack.SelectedItem != null && int.Parse(((ComboBoxItem)combo_pagesperpack.SelectedItem).Content.ToString()) % 2 != 0) // odd number of pages
            {
                Job.IsDuplex = false;
                tog_simplex.IsChecked = false;
            }
        }

        private void tog_ismulti_Checked(object sender, RoutedEventArgs e)
        {
            // Only Job is changed; no label follows this toggle.
            Job.IsMulti = true;
        }

        private void tog_ismulti_Unchecked(object sender, RoutedEventArgs e)
        {
            Job.IsMulti = false;
        }
    }
}
