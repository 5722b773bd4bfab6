/*
 * Base view model that copies the navigation service out of the shared services once, at
 * construction; the property has no setter after that.
 */
using HybridMailApp.Infrastructure.Services.Abstract;
using HybridMailApp.DAL.Models;

namespace HybridMailApp.ViewModels
{
    public class ViewModelBase : ObservableObject
    {
        public INavigationService NavigationService { get; }
        public ViewModelBase(ICommonServices commonServices)
        {
            NavigationService = commonServices.NavigationService;
        }
    }
}
