/*
 * Drives a licence activation window whose pages are sibling grids; ShowGrid shows one of them at
 * a time and records both the page and its help topic. Request handlers read the form, build a
 * name=value text with BuildRequest, and send it through the proxy the user chose. The answer then
 * goes to the result page or to a message box. The static _resources dictionary is loaded by the
 * constructor and supplies every caption, message, address and format, so SetCaptions and the
 * static openers need a window built first. The static helpId is shared with OpenHelp, and closing
 * the window resets it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ActivationServices;
using CustomControls;
using Microsoft.Win32;

namespace ActivationClientLibrary
{
	/// <summary>
	/// The window's jobs: moving between its pages, the requests to the licence server, and its links.
	/// The host sets ProductName and MajorVersion, then shows the window.
	/// </summary>
	public partial class MainWindow
	{
		/// <summary>
		/// Replaced with a fresh dictionary each time a window is constructed.
		/// </summary>
		public static ResourceDictionary _resources;
		/// <summary>
		/// Both names are read by the constructor for the title and added to every request; if they
		/// are unset, they format as empty text and are sent empty.
		/// </summary>
		public static string ProductName;
		public static string MajorVersion;

		/// <summary>
		/// Set by the host to keep every message from showing.
		/// </summary>
		public static bool ForceSilent { get; set; }

		/// <summary>
		/// These are the kept settings. BuildProxy reads them on every send, and the proxy dialog
		/// replaces the whole object on Save.
		/// </summary>
		private ProxySettingsViewModel proxySettings = new ProxySettingsViewModel();
		/// <summary>
		/// The page ShowGrid last showed. ShowResult copies it into errorGrid, and
		/// ActivationHyperlink_Click reads it to choose its target.
		/// </summary>
		private Grid currentGrid;
		// The page, and its help topic, that the result page's error button goes back to.
		private Grid errorGrid;
		private HelpConstants errorTopic;

		public MainWindow()
		{
			// Loaded before SetCaptions and the title, since both read it.
			_resources = new ResourceDictionary { Source = new Uri("pack://application:,,,/ActivationClientLibrary;component/Strings.xaml") };
			InitializeComponent();
			SetCaptions(this);
			Title = string.Format(_resources["ApplicationTitle"].ToString(), ProductName, MajorVersion);
			// Only floating and user licences are counted, so the trial's quantity starts disabled.
			((Panel)TrialQuantityRadioButton.Parent).IsEnabled = false;
			// The licence server stand-in never grants a licence and the library stores none.
			LicenseInfoTextBox.Text = _resources[States.None.ToString()].ToString();
			ShowGrid(StateGrid, HelpConstants.activate);
		}

		/// <summary>
		/// Gives each named field of the owner whose name is a key its caption; a TextBlock that hosts
		/// a hyperlink puts it into the hyperlink, in place of the caption its handler gave it.
		/// </summary>
		internal static void SetCaptions(object owner)
		{
			// Elements named in markup become instance fields that are not public, and this search
			// finds them. Fields whose name has no key are skipped.
			foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				if (!_resources.Contains(field.Name))
					continue;
				string caption = _resources[field.Name].ToString();
				object element = field.GetValue(owner);
				if (element is TextBlock host && host.Inlines.FirstInline is Hyperlink)
					element = host.Inlines.FirstInline;
				if (element is Hyperlink hyperlink)
				{
					// Clearing first replaces the existing text instead of appending the caption
					// beside it.
					hyperlink.Inlines.Clear();
					hyperlink.Inlines.Add(new Run(caption));
				}
				else if (element is TextBlock textBlock)
					textBlock.Text = caption;
				else if (element is ContentControl control)
					control.Content = caption;
			}
		}

		public static void OpenHelp()
		{
			// helpId holds the topic of the page last shown, so help follows whichever page is
			// current.
			OpenTopic((HelpConstants)helpId);
		}

		private static void OpenTopic(HelpConstants topic)
		{
			// HelpUrl is a format string whose placeholder receives the topic's integer value.
			Open(string.Format(_resources["HelpUrl"].ToString(), (int)topic));
		}

		private static void Open(string address)
		{
			// UseShellExecute lets the shell open a web or mailto address in its default handler
			// instead of trying to run it as a program.
			Process.Start(new ProcessStartInfo(address) { UseShellExecute = true });
		}

		private static void OpenAddress(string key)
		{
			Open(_resources[key].ToString());
		}

		private void ShowGrid(Grid grid, HelpConstants topic)
		{
			// Every sibling in the parent Grid is collapsed except the target, so exactly one page
			// shows. The parent must be a Grid, or the cast throws.
			foreach (UIElement page in ((Grid)grid.Parent).Children)
				page.Visibility = page == grid ? Visibility.Visible : Visibility.Collapsed;
			currentGrid = grid;
			// helpId is static state, so OpenHelp opens this topic even when it is called from
			// outside the window.
			helpId = (int)topic;
		}

		private void ShowMessage(string text)
		{
			// When silenced, the message is dropped entirely, and a handler that returns right
			// after it shows nothing at all.
			if (ForceSilent)
				return;
			MessageBoxWindow messageBoxWindow = new MessageBoxWindow(MessageBoxWindow.MessageType.Error, MessageBoxWindow.BoxType.Ok) {
				MessageCaption = string.Format(_resources["ApplicationTitle"].ToString(), ProductName, MajorVersion),
				MessageText = text
			};
			// Any failure while attaching the box to this window is ignored, which leaves the box
			// unowned but still shown.
			try {
				messageBoxWindow.Icon = Icon;
				messageBoxWindow.Owner = this;
				messageBoxWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			} catch { }
			messageBoxWindow.ShowDialog();
		}

		#region Requests

		/// <summary>
		/// The machine's id is derived from its name.
		/// </summary>
		private static string MachineId()
		{
			// Produces SHA-256 of the UTF-8 name as 64 uppercase hex characters. Machines that
			// share a name share an id, and renaming a machine changes its id.
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)));
		}

		/// <summary>
		/// One request text: a line per field, name=value.
		/// </summary>
		private static string BuildRequest(string operation, params string[] fields)
		{
			StringBuilder request = new StringBuilder();
			request.AppendLine("Operation=" + operation);
			request.AppendLine("Product=" + ProductName);
			request.AppendLine("Version=" + MajorVersion);
			request.AppendLine("MachineId=" + MachineId());
			// fields alternates name and value: Key, ABC adds the line Key=ABC after the four
			// fixed lines. An odd count throws IndexOutOfRangeException at the last name.
			for (int i = 0; i < fields.Length; i += 2)
				request.AppendLine(fields[i] + "=" + fields[i + 1]);
			return request.ToString();
		}

		private IWebProxy BuildProxy()
		{
			// Null means the request is sent with no proxy.
			if (!proxySettings.UseProxy)
				return null;
			WebProxy proxy = new WebProxy(proxySettings.Server, proxySettings.Port);
			if (proxySettings.RequireAuthentication)
				proxy.Credentials = new NetworkCredential(proxySettings.Username, proxySettings.Pass);
			return proxy;
		}

		private ActivationResponses Send(string request)
		{
			// The server's integer answer is cast straight to the enum, so its numbering must
			// match ActivationResponses.
			return (ActivationResponses)LicenseServer.Send(request, BuildProxy());
		}

		/// <summary>
		/// Shows the answer on the result page; its error button goes back to the page that sent it.
		/// </summary>
		private void ShowResult(OperationType operation, ActivationResponses response)
		{
			// Recorded before ShowGrid replaces currentGrid and helpId; in the other order, the
			// error button would lead back to the result page itself.
			errorGrid = currentGrid;
			errorTopic = (HelpConstants)helpId;
			string name = _resources[operation.ToString()].ToString();
			ResultPageHeader.PageTitle = name;
			// Only SUCCESS counts as success. Both formats take the operation's display name.
			OperationResultTextBlock.Text = string.Format(_resources[response == ActivationResponses.SUCCESS ? "OperationSucceeded" : "OperationFailed"].ToString(), name);
			// The detail text is keyed by the response's enum name, on success as well as on
			// failure.
			ErrorMessageTextBlock.Text = _resources[response.ToString()].ToString();
			ShowGrid(OnlineResultGrid, errorTopic);
		}

		/// <summary>
		/// The key, or the licence file's text, with the user's details; null after a message when the
		/// chosen source, the key or the licence file's path, is empty.
		/// </summary>
		private string BuildActivationRequest(string operation)
		{
			string key = KeyBox.Text.Trim();
			// Only the chosen source is checked, so with the file option selected an empty key
			// passes, and the reverse also holds.
			if ((LicenseFileRadioButton.IsChecked == true ? LicenseFileTextBox.Text.Trim() : key).Length == 0)
			{
				ShowMessage(_resources["EmptyKey"].ToString());
				return null;
			}
			// The licence file's whole text is sent, not its path.
			return BuildRequest(operation,
				LicenseFileRadioButton.IsChecked == true ? "LicenseFile" : "Key", LicenseFileRadioButton.IsChecked == true ? File.ReadAllText(LicenseFileTextBox.Text) : key,
				"Quantity", QuantityTextBox.Text, "Email", EmailBox.Text, "FirstName", RegNameBox.Text, "LastName", LastNameBox.Text,
				"Company", CompanyBox.Text, "Comment", CommentBox.Text);
		}

		private void Activate(string operation)
		{
			string request = BuildActivationRequest(operation);
			// The empty-source message comes before the privacy one, and the licence file is
			// already read before consent is checked.
			if (request == null)
				return;
			if (PrivacyPolicyAgreementCheckBox.IsChecked != true)
			{
				ShowMessage(_resources["PrivacyPolicyNotAccepted"].ToString());
				return;
			}
			// Reactivation is reported under the activation title as well.
			ShowResult(OperationType.Activation, Send(request));
		}

		private void ActivateButton_Click(object sender, RoutedEventArgs e)
		{
			Activate("Activate");
		}

		private void ReactivateButton_Click(object sender, RoutedEventArgs e)
		{
			Activate("Reactivate");
		}

		private void DeactivateButton_Click(object sender, RoutedEventArgs e)
		{
			// Sends only the trimmed key alongside the four fixed fields.
			ShowResult(OperationType.Deactivation, Send(BuildRequest("Deactivate", "Key", KeyBox.Text.Trim())));
		}

		private void StartTrialButton_Click(object sender, RoutedEventArgs e)
		{
			// With neither Pro nor Standard checked, the edition falls back to Lite; the licence
			// type likewise falls back to ComputerFixed.
			ProductEdition edition = TryPro.IsChecked == true ? ProductEdition.Professional : TryStandard.IsChecked == true ? ProductEdition.Standard : ProductEdition.Lite;
			LicenseEdition license = ComputerFloatingRadioButton.IsChecked == true ? LicenseEdition.ComputerFloating
				: UserFixedRadioButton.IsChecked == true ? LicenseEdition.UserFixed
				: UserFloatingRadioButton.IsChecked == true ? LicenseEdition.UserFloating : LicenseEdition.ComputerFixed;
			// The quantity text is sent as typed, without parsing.
			string quantity = UnlimitedRadioButton.IsChecked == true ? "Unlimited" : TrialQuantityTextBox.Text;
			ShowResult(OperationType.Trial, Send(BuildRequest("Trial", "Edition", edition.ToString(), "LicenseType", license.ToString(), "Quantity", quantity)));
		}

		private void CheckButton_Click(object sender, RoutedEventArgs e)
		{
			string key = KeyBox.Text.Trim();
			if (key.Length == 0)
			{
				ShowMessage(_resources["EmptyKey"].ToString());
				return;
			}
			// The answer goes to a message box rather than the result page, so a silenced window
			// shows nothing for a check.
			ShowMessage(_resources[Send(BuildRequest("Check", "Key", key)).ToString()].ToString());
		}

		private void ManualActivationButton_Click(object sender, RoutedEventArgs e)
		{
			if (LicenseFileBox.Text.Trim().Length == 0)
			{
				ShowMessage(_resources["EmptyResponseFile"].ToString());
				return;
			}
			// Sends the text of the saved response file, and the result page then reports it as an
			// activation.
			ShowResult(OperationType.Activation, Send(BuildRequest("ActivationResponse", "Response", File.ReadAllText(LicenseFileBox.Text))));
		}

		private void SaveRequestButton_Click(object sender, RoutedEventArgs e)
		{
			string request = BuildActivationRequest("Activate");
			SaveFileDialog dialog = new SaveFileDialog { FileName = "ActivationRequest.txt" };
			// The && keeps the save dialog from opening when BuildActivationRequest returned null.
			if (request != null && dialog.ShowDialog(this) == true)
				File.WriteAllText(dialog.FileName, request);
		}

		private void SendEmailRequestButton_Click(object sender, RoutedEventArgs e)
		{
			string request = BuildActivationRequest("Activate");
			if (request != null)
				Open("mailto:" + _resources["ActivationEmail"] + "?subject=" + Uri.EscapeDataString(Title) + "&body=" + Uri.EscapeDataString(request));
		}

		#endregion

		#region Pages

		private void TrialButton_Click(object sender, RoutedEventArgs e)
		{
			ShowGrid(TrialGrid, HelpConstants.trial);
		}

		private void OnlineButton_Click(object sender, RoutedEventArgs e)
		{
			ShowGrid(OnlineActivationGrid, HelpConstants.online_activation);
		}

		private void ChangeProductKeyButton_Click(object sender, RoutedEventArgs e)
		{
			ShowGrid(OnlineActivationGrid, HelpConstants.online_activation);
		}

		private void AlreadyHaveActivationFileLink_Click(object sender, RoutedEventArgs e)
		{
			ShowGrid(ManualActivationGrid3, HelpConstants.manual_activation);
		}

		private void ActivateOfflineButton_Click(object sender, RoutedEventArgs e)
		{
			ShowGrid(ManualActivationGrid2, HelpConstants.manual_activation);
		}

		private void ActivationHyperlink_Click(object sender, RoutedEventArgs e)
		{
			// Switches between online and manual activation, depending on which page holds the
			// link.
			if (currentGrid == OnlineActivationGrid)
				ShowGrid(ManualActivationGrid, HelpConstants.manual_activation);
			else
				ShowGrid(OnlineActivationGrid, HelpConstants.online_activation);
		}

		private void BackButton_Click(object sender, RoutedEventArgs e)
		{
			ShowGrid(StateGrid, HelpConstants.activate);
		}

		private void BackButton4_Click(object sender, RoutedEventArgs e)
		{
			ShowGrid(ManualActivationGrid, HelpConstants.manual_activation);
		}

		private void BackButton5_Click(object sender, RoutedEventArgs e)
		{
			ShowGrid(ManualActivationGrid2, HelpConstants.manual_activation);
		}

		private void ErrorButton_Click(object sender, RoutedEventArgs e)
		{
			// Returns to the page and help topic that ShowResult saved.
			ShowGrid(errorGrid, errorTopic);
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			// helpId is static and outlives the window, so it is reset for later OpenHelp calls
			// and later windows.
			helpId = (int)HelpConstants.activate;
		}

		#endregion

		#region Fields

		private void KeyBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// Trimming here keeps the shown key equal to what requests send, and a non-empty key
			// selects the key source.
			KeyBox.Text = KeyBox.Text.Trim();
			if (KeyBox.Text.Length > 0)
				ProductKeyRadioButton.IsChecked = true;
		}

		private void LicenseFileTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Any change selects the file source, including a browse result or clearing the box.
			LicenseFileRadioButton.IsChecked = true;
		}

		/// <summary>
		/// Shared by the floating and user licence types, which are counted.
		/// </summary>
		private void ComputerFloatingRadioButton_Checked(object sender, RoutedEventArgs e)
		{
			((Panel)TrialQuantityRadioButton.Parent).IsEnabled = true;
		}

		/// <summary>
		/// The state text can be selected and copied; every key that would edit it is swallowed.
		/// </summary>
		private void LicenseInfoTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Modifiers must be exactly Control, so Ctrl+Shift+C is swallowed. Ctrl+Insert is the
			// other copy shortcut.
			bool copyOrSelectAll = Keyboard.Modifiers == ModifierKeys.Control && (e.Key == Key.C || e.Key == Key.A || e.Key == Key.Insert);
			// The range from PageUp to Down covers PageUp, PageDown, End, Home and the four
			// arrows. Shift is not checked here, so Shift+arrow still extends the selection.
			bool move = e.Key == Key.Tab || (e.Key >= Key.PageUp && e.Key <= Key.Down);
			// Marking the key handled stops it before the text box can act on it.
			e.Handled = !(copyOrSelectAll || move);
		}

		private void ActivationFileBrowseButton_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			if (dialog.ShowDialog(this) == true)
				LicenseFileBox.Text = dialog.FileName;
		}

		private void BuyLicBrowseButton_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			if (dialog.ShowDialog(this) == true)
				LicenseFileTextBox.Text = dialog.FileName;
		}

		private void ProxyHyperlink_Click(object sender, RoutedEventArgs e)
		{
			// The dialog edits a copy, so Cancel leaves the kept settings as they were; Save keeps it.
			ProxySettingsViewModel edited = new ProxySettingsViewModel {
				UseProxy = proxySettings.UseProxy, Server = proxySettings.Server,
				RequireAuthentication = proxySettings.RequireAuthentication, Username = proxySettings.Username
			};
			ProxySettings window = new ProxySettings { DataContext = edited, Owner = this };
			SetCaptions(window);
			// Port and password are set on the dialog's controls directly, because the copy
			// carries neither. They are read back only on Save.
			window.PortNumericSpin.Value = proxySettings.Port;
			window.PasswordTextBox.Password = proxySettings.Pass;
			if (window.ShowDialog() == true)
			{
				edited.Port = window.PortNumericSpin.Value;
				edited.Pass = window.PasswordTextBox.Password;
				proxySettings = edited;
			}
		}

		#endregion

		#region Links

		private void BuyNowButton_Click(object sender, RoutedEventArgs e)
		{
			OpenAddress("BuyNowUrl");
		}

		private void UpgradeLicencesLink_Click(object sender, RoutedEventArgs e)
		{
			OpenAddress("UpgradeUrl");
		}

		private void BuyMoreLicencesLink_Click(object sender, RoutedEventArgs e)
		{
			OpenAddress("BuyMoreUrl");
		}

		private void RegisterOnlineLink_Click(object sender, RoutedEventArgs e)
		{
			OpenAddress("RegisterUrl");
		}

		private void ViewLicenseAgreementLink_Click(object sender, RoutedEventArgs e)
		{
			OpenAddress("LicenseAgreementUrl");
		}

		private void SalesSupportHyperlink_Click(object sender, RoutedEventArgs e)
		{
			OpenAddress("SalesSupportUrl");
		}

		private void MoreInformationLink_Click(object sender, RoutedEventArgs e)
		{
			OpenAddress("MoreInformationUrl");
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			OpenAddress("PrivacyPolicyUrl");
		}

		private void FeaturesMatrixHyperlink_Click(object sender, RoutedEventArgs e)
		{
			OpenTopic(HelpConstants.features_matrix);
		}

		private void LicenseTypesLink_Click(object sender, RoutedEventArgs e)
		{
			OpenTopic(HelpConstants.license_types);
		}

		/// <summary>
		/// The online page's two unnamed buttons open its help.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			OpenHelp();
		}

		private void UninstallButton_Click(object sender, RoutedEventArgs e)
		{
			// Opens the Control Panel's list of installed programs.
			Process.Start("control.exe", "appwiz.cpl");
		}

		private void RestartApplicationsButton_Click(object sender, RoutedEventArgs e)
		{
			// Starts a fresh copy of this executable before shutting this one down.
			Process.Start(Environment.ProcessPath);
			Application.Current.Shutdown();
		}

		#endregion
	}
}
