/*
 * Defines three named option types for a mailing, paper size, paper weight and envelope size,
 * along with a fixed built-in list of each. Every Defaults call builds a new list, so a caller can
 * change its copy without affecting later calls.
 */
using System.Collections.Generic;

namespace HybridMailApp.DAL.Models
{
    public class PaperSize
    {
        public int PaperSizeId { get; set; }
        public string Name { get; set; }
    }

    public class Paperweight
    {
        public int PaperWeightId { get; set; }
        public string Name { get; set; }
    }

    public class EnvelopeSize
    {
        public int EnvelopeId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The built-in lists. A job stores the position in the list, so each id is its position.
    /// </summary>
    public static class PaperSizeExtension
    {
        public static List<PaperSize> Defaults()
        {
            // Ids run 0, 1, 2 in list order, so indexing the list by a stored id finds its entry:
            // id 1 gives A3.
            return new List<PaperSize>
            {
                new PaperSize { PaperSizeId = 0, Name = "A4" },
                new PaperSize { PaperSizeId = 1, Name = "A3" },
                new PaperSize { PaperSizeId = 2, Name = "A5" }
            };
        }
    }

    public static class PaperweightExtension
    {
        public static List<Paperweight> Defaults()
        {
            // Same layout: list[0] is 80gsm and list[2] is 120gsm.
            return new List<Paperweight>
            {
                new Paperweight { PaperWeightId = 0, Name = "80gsm" },
                new Paperweight { PaperWeightId = 1, Name = "100gsm" },
                new Paperweight { PaperWeightId = 2, Name = "120gsm" }
            };
        }
    }

    public static class EnvelopeSizeExtension
    {
        public static List<EnvelopeSize> Defaults()
        {
            // Same layout: list[1] is C5.
            return new List<EnvelopeSize>
            {
                new EnvelopeSize { EnvelopeId = 0, Name = "DL" },
                new EnvelopeSize { EnvelopeId = 1, Name = "C5" },
                new EnvelopeSize { EnvelopeId = 2, Name = "C4" }
            };
        }
    }
}
