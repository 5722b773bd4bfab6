/*
 * Declares two service contracts; the shared one exposes the navigation service.
 */
namespace HybridMailApp.Infrastructure.Services.Abstract
{
    public interface INavigationService
    {
    }

    public interface ICommonServices
    {
        INavigationService NavigationService { get; }
    }
}
