/*
 * Static strings hold the version label and the build-stage captions, and they can be reassigned.
 */
namespace HybridMailApp.Helpers
{
    public static class Versioning
    {
        public static string Version = "V2.1.0";
        public static string AlphaText = "Alpha Build - Subject to change";
        public static string BetaText = "Beta Build";
        public static string DevText = "Dev Build";
    }
}
