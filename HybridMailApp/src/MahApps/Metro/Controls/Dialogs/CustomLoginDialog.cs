/*
 * Declares an empty dialog class whose parameterless constructor does nothing and holds no state.
 */
using System.Windows.Controls;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public class CustomLoginDialog
    {
        public CustomLoginDialog()
        {
        }
    }
}
