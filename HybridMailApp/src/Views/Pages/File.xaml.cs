/*
 * Lets the user import a PDF and passes it on to the mailing-options page. The constructor builds
 * a collapsed address block and a legacy viewer, subscribes to the viewer's load event, and opens
 * App.PdfPathImported when it is set. Whether a file is opened there or through the import button,
 * Win7Viewer_DocumentLoaded records FilePath and reveals the address block. Button_Click moves on
 * only once FilePath is set, copying it and the viewer's page count into
 * SessionManager.CurrentSession first.
 */
using Airhack;
using HybridMailApp.Controls;
using HybridMailApp.Infrastructure;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Navigation;

namespace HybridMailApp.Views.Pages
{
    /// <summary>
    /// Interaction logic for File.xaml
    /// </summary>
    public partial class File : Page
    {
        /// <summary>
        /// The change callback keeps the toolbar's page-count text in step with each assignment; a
        /// null value leaves the text as it was.
        /// </summary>
        public static readonly DependencyProperty PageCountStringProperty =
     DependencyProperty.Register("PageCountString", typeof(string),
     typeof(File), new PropertyMetadata(null, OnPageCountChanged));

        public int PageCount { get; set; }
        public Visibility IsWin7Visible { get; set; } = Visibility.Collapsed;   public Visibility IsWin10Visible { get; set; } = Visibility.Collapsed;

        public bool IsWin7 { get; set; }

        public bool IsWin10 { get; set; }


        public int Currentpage { get; set; } = 1;
        public string PageCountString
        {
            get { return (string)GetValue(PageCountStringProperty); }
            set { SetValue(PageCountStringProperty, value); }
        }

        public HybridMailApp.Controls.AddressBlock AddressBlock { get; set; }
        public HybridMailApp.Controls.PdfViewerLegacy PdfViewerLegacy { get; set; }

        public string FilePath { get; set; }
        private static void OnPageCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so it casts d back to the page whose value changed.
            File r = (File)d;
            if (r.PageCountString != null)
            {
                // Shown in the toolbar as it was assigned.
                r.pdfToolBarPageCount.Text = r.PageCountString;
            }
        }

        public File()
        {
            InitializeComponent();

            ShowsNavigationUI = false;
            ((MahApps.Metro.Controls.MetroTabItem)((MahApps.Metro.Controls.MetroWindow)System.Windows.Application.Current.MainWindow).FindName("ImportTab")).IsSelected = true;
            // The block starts collapsed and becomes visible only when a document has loaded; its
            // margin fixes it at 160 by 265 from the top left of its parent.
            AddressBlock = new HybridMailApp.Controls.AddressBlock()
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                Margin = new System.Windows.Thickness(160, 265, 0, 0),
                Width = 250,
                Height = 125,
                Visibility = Visibility.Collapsed       
            };
  PdfViewerLegacy = new HybridMailApp.Controls.PdfViewerLegacy();
            // Both handlers are attached before the first OpenDocument call below.
            PdfViewerLegacy.Win7Viewer.DocumentLoaded += Win7Viewer_DocumentLoaded;
            PdfViewerLegacy.Win7Viewer.ZoomChanged += Win7Viewer_ZoomChanged;
            PdfViewerLegacy.Win7Viewer.ZoomValue = 99.0F;
            PdfViewerLegacy.Win7Viewer.ToolbarEmailVisible = false;
            PdfViewerLegacy.Win7Viewer.ToolbarPrintVisible = false;
            PdfViewerLegacy.Win7Viewer.ToolbarSaveVisible = false;
            PdfViewerLegacy.Win7Viewer.ToolbarRotateVisible = false;
            PdfViewerLegacy.Win7Viewer.ToolbarBookmarkVisible = false;
            PdfViewerLegacy.Win7Viewer.ToolbarDocumentInfoVisible = false;





        // A single child goes into viewergrid, holding the viewer as Back and the address block as
        // Front.
        viewergrid.Children.Add(new AirControl()
            {
                Back = PdfViewerLegacy,
                Front = AddressBlock
            });
            
            try
            {
                // A path set before this page opens is loaded at once; when it equals
                // string.Empty, the page waits for the import button.
                if (App.PdfPathImported!=string.Empty)
                {
                    PdfViewerLegacy.Win7Viewer.ZoomValue = 101;
                    PdfViewerLegacy.Win7Viewer.OpenDocument(App.PdfPathImported, "", true, true);
                }


            }
            catch (Exception e)
            {
                // A failure while opening is shown as its message, and construction continues, so
                // the rule check below still runs.
                MessageBox.Show(e.Message);
            }

            // Rules are checked only for non-demo sessions on the newer API, and each system rule
            // found shows its own message box.
            if (!SessionManager.CurrentSession.DemoSession && !App.IsOldAPI)
            {
                foreach (var item in DAL.RuleSetParser.GetSystemRules(SessionManager.CurrentSession.RuleSet))
                {
                    MessageBox.Show("system rule (" + item.Name + ") detected");
                }
            }
        }

        private void Win7Viewer_ZoomChanged(object sender, PdfViewerNet.ZoomEventArgs e)
        {
        }

        private void Win7Viewer_DocumentLoaded(object sender, PdfViewerNet.DocumentLoadedEventArgs e)
        {
            // Button_Click checks this value to decide whether a file has been imported.
            FilePath = e.FileName;
            AddressBlock.Visibility = Visibility.Visible;
            PdfViewerLegacy.Win7Viewer.AutoPageSize=false;
            PdfViewerLegacy.Win7Viewer.ZoomValue = 0.0F;
            PdfViewerLegacy.Win7Viewer.ZoomValue = 101.0F;
            
            PdfViewerLegacy.Win7Viewer.Update();
        }

        private void OpenFileDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();

            if (dlg.ShowDialog() == true)
            {
                // The count text is reset before the new document opens, and the toolbar picks it
                // up through OnPageCountChanged.
                PageCountString = "1 / 1";
                // DocumentLoaded then sets FilePath, which Next requires.
                PdfViewerLegacy.Win7Viewer.OpenDocument(dlg.FileName, "", true, true);
            }
        }

       

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (FilePath != null)
            {
                SessionManager.CurrentSession.File = FilePath;
                // The page count is read from PdfViewerLegacy.viewer, while documents are opened
                // through Win7Viewer.
                SessionManager.CurrentSession.PageCount = PdfViewerLegacy.viewer.NumberOfPages;
                NavigationService.Navigate(new Uri("Views/Pages/MailingOptions.xaml", UriKind.Relative));
            }
            else
            {
                MessageBox.Show("No File Imported");
            }
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // This ends the whole application, not only this page.
            System.Windows.Application.Current.Shutdown();
        }

        private void But_import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog();
        }

       
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
          
            // Page_Loaded runs after the constructor, so this replaces the 99 or 101 set there,
            // unless DocumentLoaded runs later and sets 101 again.
            PdfViewerLegacy.Win7Viewer.ZoomValue = 100.0F;
        }
    }
}
