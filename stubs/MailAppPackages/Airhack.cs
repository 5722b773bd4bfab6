// Stand-in for Airhack (not served here): AirControl stacks Front over Back in one cell. It does not
// lift Front above a hosted WinForms control's own window as the package does.
using System.Windows;
using System.Windows.Controls;

namespace Airhack
{
    public class AirControl : Grid
    {
        private UIElement back;
        private UIElement front;

        public UIElement Back
        {
            get { return back; }
            set { Replace(ref back, value, 0); }
        }

        public UIElement Front
        {
            get { return front; }
            set { Replace(ref front, value, 1); }
        }

        private void Replace(ref UIElement field, UIElement value, int zIndex)
        {
            Children.Remove(field);
            field = value;
            SetZIndex(value, zIndex);
            Children.Add(value);
        }
    }
}
