// Stand-in for MahApps.Metro (not served here): the window and tab item the mail app uses, and its
// dialogs as plain WPF windows owned by the MetroWindow. The controls are mapped to the package's XAML namespace.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Dialogs here are separate WPF windows owned by the MetroWindow, and the message and input
    /// dialogs block in ShowDialog before handing back an already finished task. In MahApps.Metro,
    /// dialogs are drawn inside the MetroWindow and the task finishes only when the user answers.
    /// </summary>
    public class MetroWindow : Window
    {
    }

    public class MetroTabItem : TabItem
    {
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogStyle
    {
        Affirmative,
        AffirmativeAndNegative
    }

    public enum MessageDialogResult
    {
        Negative,
        Affirmative
    }

    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";
        public string NegativeButtonText { get; set; } = "Cancel";
    }

    /// <summary>
    /// Drives a progress window that stays open, without blocking, until CloseAsync.
    /// </summary>
    public class ProgressDialogController
    {
        private readonly Window window;
        private readonly ProgressBar bar;
        private readonly Button cancel;

        internal ProgressDialogController(Window window, ProgressBar bar, Button cancel)
        {
            this.window = window;
            this.bar = bar;
            this.cancel = cancel;
        }

        public void SetIndeterminate()
        {
            bar.IsIndeterminate = true;
        }

        public void SetCancelable(bool value)
        {
            cancel.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        public Task CloseAsync()
        {
            window.Close();
            return Task.CompletedTask;
        }
    }

    public static class DialogManager
    {
        /// <summary>
        /// The typed text, or null when the dialog is cancelled.
        /// </summary>
        public static Task<string> ShowInputAsync(this MetroWindow window, string title, string message)
        {
            TextBox input = new TextBox();
            bool ok = Dialog(window, title, message, input, "OK", "Cancel").ShowDialog() == true;
            return Task.FromResult(ok ? input.Text : null);
        }

        public static Task<ProgressDialogController> ShowProgressAsync(this MetroWindow window, string title, string message, bool isCancelable)
        {
            ProgressBar bar = new ProgressBar { Height = 10 };
            Button cancel = new Button { Content = "Cancel", Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Right };
            StackPanel panel = new StackPanel();
            panel.Children.Add(bar);
            panel.Children.Add(cancel);
            Window dialog = Dialog(window, title, message, panel, null, null);
            // In this stub, Cancel closes the progress window at once. In MahApps.Metro it only
            // marks the controller as cancelled, and the dialog stays open until CloseAsync.
            cancel.Click += (s, e) => dialog.Close();
            ProgressDialogController controller = new ProgressDialogController(dialog, bar, cancel);
            controller.SetCancelable(isCancelable);
            dialog.Show();
            return Task.FromResult(controller);
        }

        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message, MessageDialogStyle style, MetroDialogSettings settings = null)
        {
            settings = settings ?? new MetroDialogSettings();
            string negative = style == MessageDialogStyle.AffirmativeAndNegative ? settings.NegativeButtonText : null;
            bool affirmative = Dialog(window, title, message, null, settings.AffirmativeButtonText, negative).ShowDialog() == true;
            return Task.FromResult(affirmative ? MessageDialogResult.Affirmative : MessageDialogResult.Negative);
        }

        /// <summary>
        /// A window owned by the MetroWindow: the message, an optional element, then a row of
        /// buttons; the affirmative one closes a modal dialog with true, the negative one with false.
        /// </summary>
        private static Window Dialog(MetroWindow owner, string title, string message, UIElement element, string affirmative, string negative)
        {
            Window dialog = new Window { Title = title, Owner = owner, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner, ResizeMode = ResizeMode.NoResize };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (var (caption, result) in new[] { (negative, false), (affirmative, true) })
            {
                if (caption == null)
                    continue;
                Button button = new Button { Content = caption, Margin = new Thickness(5), MinWidth = 80 };
                button.Click += (s, e) => dialog.DialogResult = result;
                buttons.Children.Add(button);
            }
            StackPanel content = new StackPanel { Margin = new Thickness(10), MinWidth = 300 };
            content.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 10) });
            content.Children.Add(element ?? new Border());
            content.Children.Add(buttons);
            dialog.Content = content;
            return dialog;
        }
    }
}
