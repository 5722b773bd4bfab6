/*
 * Holds an empty Main entry point that does nothing when run.
 */
namespace ActivationClientLibrary
{
    class Program
    {
        static void Main(string[] args)
        {
        }
    }
}
