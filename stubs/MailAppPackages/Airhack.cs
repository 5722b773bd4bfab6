// Stand-in for Airhack (not served here): AirControl keeps Back in its cell and shows Front in a
// transparent Popup laid over it and sized to it, so Front is seen above a hosted WinForms control's
// own window. The Popup is open while the control is shown and follows its window when that moves.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Airhack
{
    public class AirControl : Grid
    {
        private readonly Grid frontHost = new Grid();
        private readonly Popup popup;
        private UIElement back;
        private UIElement front;
        private Window window;

        public AirControl()
        {
            frontHost.SetBinding(WidthProperty, new Binding("ActualWidth") { Source = this });
            frontHost.SetBinding(HeightProperty, new Binding("ActualHeight") { Source = this });
            popup = new Popup { Child = frontHost, AllowsTransparency = true, PlacementTarget = this, Placement = PlacementMode.Relative };
            Children.Add(popup);
            IsVisibleChanged += (s, e) => popup.IsOpen = IsVisible;
            Loaded += (s, e) => {
                window = Window.GetWindow(this);
                window.LocationChanged += Window_LocationChanged;
            };
            Unloaded += (s, e) => window.LocationChanged -= Window_LocationChanged;
        }

        public UIElement Back
        {
            get { return back; }
            set { Replace(Children, ref back, value); }
        }

        public UIElement Front
        {
            get { return front; }
            set { Replace(frontHost.Children, ref front, value); }
        }

        private static void Replace(UIElementCollection children, ref UIElement field, UIElement value)
        {
            children.Remove(field);
            field = value;
            children.Add(value);
        }

        /// <summary>
        /// A Popup keeps its place on the screen: a change of its offset lays it over the control again.
        /// </summary>
        private void Window_LocationChanged(object sender, System.EventArgs e)
        {
            popup.HorizontalOffset += 1;
            popup.HorizontalOffset -= 1;
        }
    }
}
