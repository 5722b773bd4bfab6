// Stand-in for the maker's WAFramework library (not to be had here): the types the profile window's
// interfaces name. Nothing calls a member of them.
namespace WAFramework
{
    public class Preset
    {
    }

    public class AtomBehavior
    {
    }

    public class PresetCreator
    {
    }
}
