/*
 * Writes a small profile file with a comment line, blank lines and three sections to a temp file,
 * and checks what IniParser reads from it.
 */
using System.Collections.Generic;
using System.IO;
using ProfileManager;
using Xunit;

namespace BackEnd.Tests
{
    public class IniParserTests
    {
        [Fact]
        public void ReadsProfilesAndValuesOfANveFile()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, string.Join("\r\n",
                "; exported profiles",
                "[Profiles]",
                "Invoices=1",
                "Letters=0",
                "",
                "[Invoices]",
                "PublicProfile=1",
                "Resolution = 300",
                "",
                "[Letters]",
                "PublicProfile=0",
                "Note=a=b"));
            try
            {
                IniParser parser = new IniParser(path);

                // The [Profiles] entries become a name-to-flag map, with 1 reading as true and 0
                // as false, and the comment adds nothing. The lookups below use new SectionPair
                // values, so keys match by section and key. Resolution = 300 and Note=a=b show
                // that spaces around the sign are trimmed and only the first = splits.
                Assert.Equal(new Dictionary<string, bool> { ["Invoices"] = true, ["Letters"] = false }, parser.profiles);
                Assert.Equal("1", parser.keyPairs[new IniParser.SectionPair { Section = "Invoices", Key = "PublicProfile" }]);
                Assert.Equal("0", parser.keyPairs[new IniParser.SectionPair { Section = "Letters", Key = "PublicProfile" }]);
                Assert.Equal("300", parser.keyPairs[new IniParser.SectionPair { Section = "Invoices", Key = "Resolution" }]);
                Assert.Equal("a=b", parser.keyPairs[new IniParser.SectionPair { Section = "Letters", Key = "Note" }]);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
