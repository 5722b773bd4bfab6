/*
 * Builds the activation window's pages in code and checks the quantity inputs typed into them.
 * InitializeComponent creates one Grid per page under a shared root Grid, fills each with a
 * StackPanel of controls through the Add helpers, and wires buttons and hyperlinks to their
 * handlers. AddButton and AddHyperlink take each control's caption from _resources under the
 * handler's method name, so the handler chosen for a control also picks its text.
 * QtyBox_PreviewKeyUp runs on each key release in the three quantity inputs; it rejects anything
 * but a positive whole number with a modal message and clears the input.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CustomControls;
using Telemetry;

namespace ActivationClientLibrary
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	/// 
	public partial class MainWindow : Window, IAppData
	{
		private static int helpId = (int)HelpConstants.activate;
		/// <summary>
		/// These three fields are not readonly, so any code can reassign them at run time.
		/// </summary>
		public static string magazineDescription = "Get a Free Key and Activate the program to use it";
		public static string buyButtonCaption = "Get free key";
		public static string upgradeButtonCaption = "Upgrade to pro";

		#region Layout

		/// <summary>
		/// Set to this at the start of InitializeComponent, which attaches Window_Closed through
		/// it.
		/// </summary>
		internal MainWindow AppMainWindow;
		/// <summary>
		/// Every page grid sits in the same cell of the root Grid, so the pages overlap and a
		/// later-added page draws over an earlier one.
		/// </summary>
		internal Grid StateGrid;
		internal TextBox LicenseInfoTextBox;
		internal Grid webBrowserGrid;
		internal Button TrialButton;
		/// <summary>
		/// Shares TrialButton_Click with TrialButton, so both buttons get the same caption and
		/// behaviour.
		/// </summary>
		internal Button ChangeTrialButton;
		/// <summary>
		/// EnterProductKeyButton, ActivateOnlineNowButton and ChangeProductKeyButton all use
		/// OnlineButton_Click, so all three show the same caption.
		/// </summary>
		internal Button EnterProductKeyButton;
		internal Button ReactivateButton;
		internal Button LoadActivationResponseButton;
		internal Button ActivateOnlineNowButton;
		internal Button DeactivateButton;
		internal Button ChangeProductKeyButton;
		internal Button BuyNowButton;
		internal Button UninstallButton;
		internal Button ContactUsButton;
		/// <summary>
		/// Uses the same handler as UpgradeLicencesLink, so the two links show the same text.
		/// </summary>
		internal TextBlock AddExtraLicencesLink;
		internal TextBlock UpgradeLicencesLink;
		internal TextBlock BuyMoreLicencesLink;
		internal TextBlock RegisterOnlineLink;
		internal Hyperlink ViewLicenseAgreementLink;
		internal Button BackButton;
		internal Button CancelButton;
		internal Grid TrialGrid;
		internal Hyperlink FeaturesMatrixHyperlink;
		internal RadioButton TryPro;
		internal RadioButton TryStandard;
		internal RadioButton TryLite;
		internal Hyperlink LicenseTypesLink;
		/// <summary>
		/// Only the other three licence-type buttons raise ComputerFloatingRadioButton_Checked;
		/// checking this one raises no handler.
		/// </summary>
		internal RadioButton ComputerFixedRadioButton;
		internal RadioButton ComputerFloatingRadioButton;
		internal RadioButton UserFixedRadioButton;
		internal RadioButton UserFloatingRadioButton;
		internal RadioButton TrialQuantityRadioButton;
		internal TextBox TrialQuantityTextBox;
		internal RadioButton UnlimitedRadioButton;
		internal Button StartTrialButton;
		internal Button BackButton1;
		internal Grid OnlineActivationGrid;
		internal RadioButton ProductKeyRadioButton;
		internal TextBox KeyBox;
		internal Label KeyExampleLabel;
		internal RadioButton LicenseFileRadioButton;
		internal TextBox LicenseFileTextBox;
		internal Button LicenseFileBrowseButton;
		internal TextBox QuantityTextBox;
		/// <summary>
		/// Editable, so its Text can hold typed input that QtyBox_PreviewKeyUp checks, not only a
		/// listed item.
		/// </summary>
		internal ComboBox QuantityComboBox;
		internal Button CheckButton;
		internal TextBox EmailBox;
		internal TextBox RegNameBox;
		internal TextBox LastNameBox;
		internal TextBox CompanyBox;
		internal Label CommentLabel;
		internal TextBox CommentBox;
		internal TextBlock CompInfoText;
		internal CheckBox PrivacyPolicyAgreementCheckBox;
		internal Button ActivateButton;
		internal Hyperlink ActivationHyperlink;
		internal Hyperlink ProxyHyperlink;
		internal Button BackButton2;
		internal Grid OnlineResultGrid;
		internal PageHeader ResultPageHeader;
		internal TextBlock OperationResultTextBlock;
		internal TextBlock ErrorMessageTextBlock;
		internal Button ActionButton;
		internal Button ActionDeactivateButton;
		internal Button ActionOnlineActivationButton;
		internal TextBlock RestartTextBlock;
		internal Button RestartApplicationsButton;
		internal TextBlock MoreInformationLinkTextBlock;
		internal Hyperlink MoreInformationLink;
		internal Button BackButton3;
		internal Button CancelButton3;
		internal Button CloseButton;
		internal Grid ManualActivationGrid;
		internal Button ActivateOfflineButton;
		internal Button BackButton4;
		internal Grid ManualActivationGrid2;
		internal Button SendEmailRequestButton;
		internal Button SaveRequestButton;
		internal Button BackButton5;
		internal Grid ManualActivationGrid3;
		internal TextBox LicenseFileBox;
		internal Button ActivationFileBrowseButton;
		internal Button ManualActivationButton;
		internal Button BackButton6;

		/// <summary>
		/// Builds each page as a Grid stacked in one root Grid, in code rather than XAML. Every
		/// handler is attached here, so renaming a handler means changing it here too.
		/// </summary>
		public void InitializeComponent()
		{
			AppMainWindow = this;
			AppMainWindow.Closed += Window_Closed;

			Grid rootGrid = new Grid();
			Content = rootGrid;

			// Current licence state
			StateGrid = AddGrid(rootGrid);
			StackPanel statePanel = AddPanel(StateGrid);
			LicenseInfoTextBox = Add(statePanel, new TextBox());
			LicenseInfoTextBox.PreviewKeyDown += LicenseInfoTextBox_PreviewKeyDown;
			webBrowserGrid = Add(statePanel, new Grid());
			TrialButton = AddButton(statePanel, TrialButton_Click);
			ChangeTrialButton = AddButton(statePanel, TrialButton_Click);
			EnterProductKeyButton = AddButton(statePanel, OnlineButton_Click);
			ReactivateButton = AddButton(statePanel, ReactivateButton_Click);
			LoadActivationResponseButton = AddButton(statePanel, AlreadyHaveActivationFileLink_Click);
			ActivateOnlineNowButton = AddButton(statePanel, OnlineButton_Click);
			DeactivateButton = AddButton(statePanel, DeactivateButton_Click);
			ChangeProductKeyButton = AddButton(statePanel, OnlineButton_Click);
			BuyNowButton = AddButton(statePanel, BuyNowButton_Click);
			UninstallButton = AddButton(statePanel, UninstallButton_Click);
			ContactUsButton = AddButton(statePanel, SalesSupportHyperlink_Click);
			AddExtraLicencesLink = Add(statePanel, new TextBlock());
			AddHyperlink(AddExtraLicencesLink, UpgradeLicencesLink_Click);
			UpgradeLicencesLink = Add(statePanel, new TextBlock());
			AddHyperlink(UpgradeLicencesLink, UpgradeLicencesLink_Click);
			BuyMoreLicencesLink = Add(statePanel, new TextBlock());
			AddHyperlink(BuyMoreLicencesLink, BuyMoreLicencesLink_Click);
			RegisterOnlineLink = Add(statePanel, new TextBlock());
			AddHyperlink(RegisterOnlineLink, RegisterOnlineLink_Click);
			ViewLicenseAgreementLink = AddHyperlink(statePanel, ViewLicenseAgreementLink_Click);
			BackButton = AddButton(statePanel, null);
			CancelButton = AddButton(statePanel, CloseButton_Click);

			// Trial
			TrialGrid = AddGrid(rootGrid);
			StackPanel trialPanel = AddPanel(TrialGrid);
			FeaturesMatrixHyperlink = AddHyperlink(trialPanel, FeaturesMatrixHyperlink_Click);
			StackPanel editionPanel = Add(trialPanel, new StackPanel());
			TryPro = Add(editionPanel, new RadioButton());
			TryStandard = Add(editionPanel, new RadioButton());
			TryLite = Add(editionPanel, new RadioButton());
			LicenseTypesLink = AddHyperlink(trialPanel, LicenseTypesLink_Click);
			StackPanel licenseTypePanel = Add(trialPanel, new StackPanel());
			ComputerFixedRadioButton = Add(licenseTypePanel, new RadioButton());
			ComputerFloatingRadioButton = Add(licenseTypePanel, new RadioButton());
			ComputerFloatingRadioButton.Checked += ComputerFloatingRadioButton_Checked;
			UserFixedRadioButton = Add(licenseTypePanel, new RadioButton());
			UserFixedRadioButton.Checked += ComputerFloatingRadioButton_Checked;
			UserFloatingRadioButton = Add(licenseTypePanel, new RadioButton());
			UserFloatingRadioButton.Checked += ComputerFloatingRadioButton_Checked;
			StackPanel trialQuantityPanel = Add(trialPanel, new StackPanel());
			TrialQuantityRadioButton = Add(trialQuantityPanel, new RadioButton());
			TrialQuantityTextBox = Add(trialQuantityPanel, new TextBox());
			TrialQuantityTextBox.PreviewKeyUp += QtyBox_PreviewKeyUp;
			UnlimitedRadioButton = Add(trialQuantityPanel, new RadioButton());
			StartTrialButton = AddButton(trialPanel, StartTrialButton_Click);
			BackButton1 = AddButton(trialPanel, BackButton_Click);
			AddButton(trialPanel, CloseButton_Click);

			// Online activation
			OnlineActivationGrid = AddGrid(rootGrid);
			StackPanel onlinePanel = AddPanel(OnlineActivationGrid);
			StackPanel keySourcePanel = Add(onlinePanel, new StackPanel());
			ProductKeyRadioButton = Add(keySourcePanel, new RadioButton());
			KeyBox = Add(keySourcePanel, new TextBox());
			KeyBox.LostFocus += KeyBox_LostFocus;
			KeyExampleLabel = Add(keySourcePanel, new Label());
			LicenseFileRadioButton = Add(keySourcePanel, new RadioButton());
			LicenseFileTextBox = Add(keySourcePanel, new TextBox());
			LicenseFileTextBox.TextChanged += LicenseFileTextBox_TextChanged;
			LicenseFileBrowseButton = AddButton(keySourcePanel, BuyLicBrowseButton_Click);
			AddButton(onlinePanel, Button_Click);
			QuantityTextBox = Add(onlinePanel, new TextBox());
			QuantityTextBox.PreviewKeyUp += QtyBox_PreviewKeyUp;
			QuantityComboBox = Add(onlinePanel, new ComboBox { IsEditable = true });
			QuantityComboBox.PreviewKeyUp += QtyBox_PreviewKeyUp;
			CheckButton = AddButton(onlinePanel, CheckButton_Click);
			EmailBox = Add(onlinePanel, new TextBox());
			RegNameBox = Add(onlinePanel, new TextBox());
			LastNameBox = Add(onlinePanel, new TextBox());
			CompanyBox = Add(onlinePanel, new TextBox());
			CommentLabel = Add(onlinePanel, new Label());
			AddButton(onlinePanel, Button_Click);
			CommentBox = Add(onlinePanel, new TextBox());
			CompInfoText = Add(onlinePanel, new TextBlock());
			PrivacyPolicyAgreementCheckBox = Add(onlinePanel, new CheckBox());
			AddHyperlink(onlinePanel, Hyperlink_Click);
			ActivateButton = AddButton(onlinePanel, ActivateButton_Click);
			ActivationHyperlink = AddHyperlink(onlinePanel, ActivationHyperlink_Click);
			ProxyHyperlink = AddHyperlink(onlinePanel, ProxyHyperlink_Click);
			BackButton2 = AddButton(onlinePanel, BackButton_Click);
			AddButton(onlinePanel, CloseButton_Click);

			// Operation result
			OnlineResultGrid = AddGrid(rootGrid);
			StackPanel resultPanel = AddPanel(OnlineResultGrid);
			ResultPageHeader = Add(resultPanel, new PageHeader());
			OperationResultTextBlock = Add(resultPanel, new TextBlock());
			ErrorMessageTextBlock = Add(resultPanel, new TextBlock());
			ActionButton = AddButton(resultPanel, ErrorButton_Click);
			ActionDeactivateButton = AddButton(resultPanel, DeactivateButton_Click);
			ActionOnlineActivationButton = AddButton(resultPanel, ChangeProductKeyButton_Click);
			RestartTextBlock = Add(resultPanel, new TextBlock());
			RestartApplicationsButton = AddButton(resultPanel, RestartApplicationsButton_Click);
			MoreInformationLinkTextBlock = Add(resultPanel, new TextBlock());
			MoreInformationLink = AddHyperlink(MoreInformationLinkTextBlock, MoreInformationLink_Click);
			BackButton3 = AddButton(resultPanel, ChangeProductKeyButton_Click);
			CancelButton3 = AddButton(resultPanel, RestartApplicationsButton_Click);
			CloseButton = AddButton(resultPanel, CloseButton_Click);

			// Manual activation
			ManualActivationGrid = AddGrid(rootGrid);
			StackPanel manualPanel = AddPanel(ManualActivationGrid);
			AddHyperlink(manualPanel, Hyperlink_Click);
			AddHyperlink(manualPanel, ProxyHyperlink_Click);
			AddButton(manualPanel, ActivateButton_Click);
			AddButton(manualPanel, BuyLicBrowseButton_Click);
			ActivateOfflineButton = AddButton(manualPanel, ActivateOfflineButton_Click);
			AddHyperlink(manualPanel, ActivationHyperlink_Click);
			BackButton4 = AddButton(manualPanel, BackButton_Click);
			AddButton(manualPanel, CloseButton_Click);

			// Manual activation: request
			ManualActivationGrid2 = AddGrid(rootGrid);
			StackPanel requestPanel = AddPanel(ManualActivationGrid2);
			SendEmailRequestButton = AddButton(requestPanel, SendEmailRequestButton_Click);
			SaveRequestButton = AddButton(requestPanel, SaveRequestButton_Click);
			AddHyperlink(requestPanel, Hyperlink_Click);
			BackButton5 = AddButton(requestPanel, BackButton4_Click);
			AddButton(requestPanel, CloseButton_Click);

			// Manual activation: response
			ManualActivationGrid3 = AddGrid(rootGrid);
			StackPanel responsePanel = AddPanel(ManualActivationGrid3);
			LicenseFileBox = Add(responsePanel, new TextBox());
			ActivationFileBrowseButton = AddButton(responsePanel, ActivationFileBrowseButton_Click);
			ManualActivationButton = AddButton(responsePanel, ManualActivationButton_Click);
			BackButton6 = AddButton(responsePanel, BackButton5_Click);
			AddButton(responsePanel, CloseButton_Click);
		}

		/// <summary>
		/// Returns the element it was given, so creation, insertion and field assignment fit on one
		/// line.
		/// </summary>
		private static T Add<T>(Panel panel, T element) where T : UIElement
		{
			// WPF throws if the element already has a parent, so each element can be added only
			// once.
			panel.Children.Add(element);
			return element;
		}

		private static Grid AddGrid(Grid parent)
		{
			// Each page grid holds a single StackPanel, which stacks the page's controls
			// vertically by default.
			return Add(parent, new Grid());
		}

		private static StackPanel AddPanel(Grid grid)
		{
			return Add(grid, new StackPanel());
		}

		/// <summary>
		/// A null handler leaves the button with no Click handler; BackButton is created that way.
		/// The handler's name is the key of the button's caption, as it is of a hyperlink's.
		/// </summary>
		private static Button AddButton(Panel panel, RoutedEventHandler click)
		{
			Button button = Add(panel, new Button());
			if (click != null)
			{
				button.Click += click;
				// The key is the method's name, for example "TrialButton_Click"; unlike
				// AddHyperlink, it is not checked with Contains first.
				button.Content = _resources[click.Method.Name];
			}
			return button;
		}

		/// <summary>
		/// Hyperlink is inline content, so it needs a TextBlock host rather than a Panel.
		/// </summary>
		private static Hyperlink AddHyperlink(TextBlock textBlock, RoutedEventHandler click)
		{
			Hyperlink hyperlink = new Hyperlink();
			// Unlike AddButton, the handler must not be null, because its Method is read on the
			// next line.
			hyperlink.Click += click;
			// Without that key, the hyperlink is added with no text.
			if (_resources.Contains(click.Method.Name))
				hyperlink.Inlines.Add(new Run(_resources[click.Method.Name].ToString()));
			textBlock.Inlines.Add(hyperlink);
			return hyperlink;
		}

		/// <summary>
		/// Wraps the link in a new TextBlock added to the panel; the hyperlink, not the TextBlock,
		/// is returned.
		/// </summary>
		private static Hyperlink AddHyperlink(Panel panel, RoutedEventHandler click)
		{
			return AddHyperlink(Add(panel, new TextBlock()), click);
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Shared by TrialQuantityTextBox, QuantityTextBox and QuantityComboBox. Any sender that is
		/// not a TextBox is treated as a ComboBox.
		/// </summary>
		private void QtyBox_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			// Nothing is checked while ForceSilent is true.
			if (sender is TextBox)
			{
                // Empty text is skipped so that clearing the box after an error does not raise the
                // message again.
                if ((sender as TextBox).Text.Length != 0 && !ForceSilent) {
                    // Only positive whole numbers without a leading zero pass: "12" passes; "0",
                    // "012", "-3" and "1.5" fail.
                    if (!Regex.IsMatch((sender as TextBox).Text, "^[1-9]+[0-9]*$")) {
                        // ApplicationTitle is used as a format string, with ProductName and
                        // MajorVersion filling its placeholders.
                        MessageBoxWindow messageBoxWindow = new MessageBoxWindow(MessageBoxWindow.MessageType.Error, MessageBoxWindow.BoxType.Ok) {
                            MessageCaption = string.Format(_resources["ApplicationTitle"].ToString(), ProductName, MajorVersion),
                            MessageText = _resources["QuantityRequirement"].ToString()
                        };
                        // Setting Owner throws if this window has not been shown yet; the message
                        // box is still shown without an owner.
                        try {
                            messageBoxWindow.Icon = Icon;
                            messageBoxWindow.Owner = this;
                            messageBoxWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        } catch { }
                        // Modal, so the text is cleared only after the user closes the message.
                        messageBoxWindow.ShowDialog();
                        (sender as TextBox).Text = string.Empty;
                        (sender as TextBox).Focus();
                    }
                }
            }
			else
			{
                // Same check as the TextBox branch, for the editable combo box text.
                if ((sender as ComboBox).Text.Length != 0 && !ForceSilent) {
                    // Runs after every key release. Typing "5" then "x" passes "5", fails on "5x"
                    // and clears the whole text, not just the "x".
                    if (!Regex.IsMatch((sender as ComboBox).Text, "^[1-9]+[0-9]*$")) {
                        MessageBoxWindow messageBoxWindow = new MessageBoxWindow(MessageBoxWindow.MessageType.Error, MessageBoxWindow.BoxType.Ok) {
                            MessageCaption = string.Format(_resources["ApplicationTitle"].ToString(), ProductName, MajorVersion),
                            MessageText = _resources["QuantityRequirement"].ToString()
                        };
                        try {
                            messageBoxWindow.Icon = Icon;
                            messageBoxWindow.Owner = this;
                            messageBoxWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        } catch { }
                        messageBoxWindow.ShowDialog();
                        (sender as ComboBox).Text = string.Empty;
                        (sender as ComboBox).Focus();
                    }
                }
            }
		}
        #endregion
    }
}
