/*
 * Gives view models the INotifyPropertyChanged event that WPF binding listens to.
 */
using System.ComponentModel;

namespace HybridMailApp.ViewModels
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
