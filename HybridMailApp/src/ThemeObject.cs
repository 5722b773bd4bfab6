/*
 * Holds a theme's primary and secondary colour strings and a logo file name.
 */
namespace HybridMailApp
{
    public class ThemeObject
    {
        public string PrimaryColour { get; set; }
        public string SecondaryColour { get; set; }
        public string LogoFileName { get; set; }
    }
}
