/*
 * Shows a summary of the current session's job, lets the user pick a requested date and then
 * uploads the job. The constructor reads SessionManager.CurrentSession, fills the summary text
 * blocks, copies the file name and page count onto Job and limits the calendar. Button_Click
 * writes the note and the chosen date into Job. It then either simulates an upload in a demo
 * session or calls FileDispatcher.JobDataAsync, and afterwards offers to start again at the file
 * page or to shut down.
 */
using HybridMailApp.DAL;
using HybridMailApp.DAL.Models;
using HybridMailApp.Infrastructure;
using log4net;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace HybridMailApp.Views.Pages
{
	/// <summary>
	/// Interaction logic for Schedule.xaml
	/// </summary>
	public partial class Schedule : Page
	{
		/// <summary>
		/// Logger keyed by the declaring type, so entries name this page.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Taken from the session in the constructor; Button_Click later sets its note and
		/// requested date.
		/// </summary>
		public JobDTO Job { get; set; }

		public Schedule()
		{
			InitializeComponent();
			log.Info("ProcessView Initialised");

			((MahApps.Metro.Controls.MetroTabItem)((MahApps.Metro.Controls.MetroWindow)Application.Current.MainWindow).FindName("DespatchTab")).IsSelected = true;

			Job = SessionManager.CurrentSession.Job;
			// Keeps only the bare name, e.g. C:\docs\letter.pdf gives letter.
			Job.FileName = Path.GetFileNameWithoutExtension(SessionManager.CurrentSession.File);

			filename.Text = Job.FileName;
			// Paper size and weight names are looked up in the session's collections by the job's
			// ids.
			papersize.Text = SessionManager.CurrentSession.PaperSizes[Job.PaperSizeId].Name;
			paperweight.Text = SessionManager.CurrentSession.Paperweights[Job.PaperweightId].Name;
			simplexduplex.Text = Job.IsDuplex ? "Duplex" : "Simplex";
			colour.Text = (Job.IsColour) ? "In Colour" : "Black & White";
			requestdate.Text = "Please choose a date";

			Job.PageCount = SessionManager.CurrentSession.PageCount;

			DateTime currentDate;

			// From 15:00 on, today is blacked out and tomorrow is preselected; before that the
			// blackout ends yesterday, so today is open and preselected. E.g. at 16:20 on the 10th
			// the first free day is the 11th, and at 09:00 it is the 10th.
			if (DateTime.Now.Hour > 14)
			{
				currentDate = DateTime.Now;
				scheduleDate.DisplayDateStart = DateTime.Today;
				scheduleDate.SelectedDate = DateTime.Now.AddDays(1);
			}
			else
			{
				currentDate = DateTime.Now.AddDays(-1);
				scheduleDate.DisplayDateStart = DateTime.Now.AddDays(-1);
				scheduleDate.SelectedDate = DateTime.Now;				
			}

			CalendarDateRange blackout = new CalendarDateRange(DateTime.MinValue, currentDate);
			scheduleDate.BlackoutDates.Add(blackout);
		}

		private async void Button_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Job.Note = txtNotes.Text;
				// SelectedDate is nullable; if it was cleared, this cast throws and the catch
				// below reports it.
				Job.DateRequested = (DateTime)scheduleDate.SelectedDate;

				log.Info("Schedule button clicked");

                // Show Progress Dialog
                MahApps.Metro.Controls.MetroWindow w = (MahApps.Metro.Controls.MetroWindow)Application.Current.MainWindow;
				ProgressDialogController dcontroller;

				if (SessionManager.CurrentSession.DemoSession)
				{
					dcontroller = await w.ShowProgressAsync("Uploading...", "not really but pretending for 3 seconds...", false);
					dcontroller.SetIndeterminate();

					// Stands in for the upload: nothing is sent in a demo session.
					await Task.Delay(3000);

					dcontroller.SetCancelable(true);
					await dcontroller.CloseAsync();

					MetroDialogSettings restartUploadSettings = new MetroDialogSettings();
					restartUploadSettings.AffirmativeButtonText = "Send another file";
					restartUploadSettings.NegativeButtonText = "Exit Application";

					MessageDialogResult result = await w.ShowMessageAsync("Upload Complete", "File successfully uploaded. Would you like to upload another file?", MessageDialogStyle.AffirmativeAndNegative, restartUploadSettings);

					// Compares the enum name; Affirmative is the "Send another file" button.
					if (result.ToString() == "Affirmative")
					{
						NavigationService.Navigate(new Uri(@"Views/Pages/File.xaml", UriKind.Relative));
					}
					else
					{
						Application.Current.Shutdown();
					}
                }
                else
				{
					dcontroller = await w.ShowProgressAsync("Uploading...", "please wait...", false);
					dcontroller.SetIndeterminate();

					if (await FileDispatcher.JobDataAsync(SessionManager.CurrentSession, SessionManager.CurrentSession.File))
					{
						MetroDialogSettings restartUploadSettings = new MetroDialogSettings();
						restartUploadSettings.AffirmativeButtonText = "Send another file";
						restartUploadSettings.NegativeButtonText = "Exit Application";

						MessageDialogResult result = await w.ShowMessageAsync("Upload Complete", "File successfully uploaded. Would you like to upload another file?", MessageDialogStyle.AffirmativeAndNegative, restartUploadSettings);

						if (result.ToString() == "Affirmative")
						{
							// Clearing the file here means the file page starts without one; the
							// demo branch leaves it set.
							SessionManager.CurrentSession.File = null;
							NavigationService.Navigate(new Uri(@"Views/Pages/File.xaml", UriKind.Relative));
						}
						else
						{
							Application.Current.Shutdown();
						}
					}
					else
					{
						// After a failed upload the page stays open, so the user can press the
						// button again.
						await w.ShowMessageAsync("Upload Error", "An error occured during upload, please try again.", MessageDialogStyle.Affirmative);
					}

					// The progress dialog is closed only after the result dialog has been
					// dismissed.
					dcontroller.SetCancelable(true);
					await dcontroller.CloseAsync();
				}
			}
			catch (Exception ex)
			{
				// Any exception from the steps above, including the dialogs and the upload, is
				// shown and logged by its message only.
				MessageBox.Show("Error: " + ex.Message);
				log.Error(ex.Message);
			}
		}

        private void Back_Click(object sender, RoutedEventArgs e)
		{
			NavigationService.Navigate(new Uri(@"Views/Pages/MailingOptions.xaml", UriKind.Relative));
		}

		private void Exit_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Shutdown();
		}

		private void ScheduleDate_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
		{
			// Replaces the initial prompt with the date in the default DateTime format; it shows
			// an empty string if the selection is cleared.
			requestdate.Text = scheduleDate.SelectedDate.ToString();
		}
	}
}
