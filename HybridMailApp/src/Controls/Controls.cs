using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace HybridMailApp.Controls
{
    /// <summary>
    /// The overlay File places over the page: the envelope's address window as a bordered box.
    /// </summary>
    public class AddressBlock : UserControl
    {
        public AddressBlock()
        {
            Content = new Border { BorderBrush = Brushes.Red, BorderThickness = new Thickness(2) };
        }
    }

    /// <summary>
    /// The element File.xaml declares; the document itself shows in PdfViewerLegacy.
    /// </summary>
    public class PdfViewer : UserControl
    {
    }

    public class Day
    {
    }
}
