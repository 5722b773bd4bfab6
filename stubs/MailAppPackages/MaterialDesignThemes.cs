// Stand-in for MaterialDesignThemes (not served here): PackIcon, mapped to the package's XAML namespace.
// The glyph is a blank placeholder.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        ContentSave,
        FileDocumentOutline
    }

    public class PackIcon : Control
    {
        public PackIconKind Kind { get; set; }
    }
}
