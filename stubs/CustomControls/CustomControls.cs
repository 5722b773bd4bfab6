// Stand-in for the maker's CustomControls library (not to be had here): a message window with an OK
// button, and a numeric entry.
using System.Windows;
using System.Windows.Controls;

namespace CustomControls
{
    public class MessageBoxWindow : Window
    {
        public enum MessageType
        {
            Error
        }

        /// <summary>
        /// The callers spell the one OK box both ways.
        /// </summary>
        public enum BoxType
        {
            Ok,
            OK = Ok
        }

        private readonly TextBlock text = new TextBlock { TextWrapping = TextWrapping.Wrap, MaxWidth = 400, Margin = new Thickness(0, 0, 0, 10) };

        public MessageBoxWindow(MessageType messageType, BoxType boxType)
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            Button ok = new Button { Content = "OK", IsDefault = true, MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => DialogResult = true;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(text);
            panel.Children.Add(ok);
            Content = panel;
        }

        public string MessageCaption
        {
            get { return Title; }
            set { Title = value; }
        }

        public string MessageText
        {
            get { return text.Text; }
            set { text.Text = value; }
        }
    }

    /// <summary>
    /// A text box for a whole number; text that isn't one reads as 0.
    /// </summary>
    public class NumericSpin : TextBox
    {
        public int Value
        {
            get { return int.TryParse(Text, out int value) ? value : 0; }
            set { Text = value.ToString(); }
        }
    }
}
