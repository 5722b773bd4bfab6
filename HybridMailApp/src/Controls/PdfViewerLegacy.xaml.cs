/*
 * Wraps the PDF viewer declared in the markup and registers licence details on it during
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace HybridMailApp.Controls
{
    /// <summary>
    /// Interaction logic for PdfViewerLegacy.xaml
    /// </summary>
    public partial class PdfViewerLegacy : UserControl
    {
        public PdfViewerNet.PdfViewer viewer;
        public PdfViewerLegacy()
        {
            InitializeComponent();
            // The public field lets code outside this control reach the viewer declared in the
            // markup.
            this.viewer = Win7Viewer;
            this.viewer.SetLicenseInfo("Example Licensee Co", "YOUR_LICENSE_KEY");
        }
    }
}
