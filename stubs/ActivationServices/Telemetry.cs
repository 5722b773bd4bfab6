// Stand-in for the maker's Telemetry library (not to be had here): the interface the activation window
// implements. Nothing calls a member of it.
namespace Telemetry
{
    public interface IAppData
    {
    }
}
