/*
 * Checks three helpers with no server involved: FormatErrorParser's user messages for failed
 * replies, RuleSetParser's split of a rule set, and MailingProfileManager's per-email profile
 * store. The profile test runs in a fresh temp folder that is removed even when an assert fails.
 */
using System;
using System.IO;
using System.Linq;
using HybridMailApp.BLL.Utilities;
using HybridMailApp.DAL;
using HybridMailApp.DAL.Models;
using Xunit;

namespace BackEnd.Tests
{
    public class DalRulesTests
    {
        /// <summary>
        /// Unlike the 409 and 404 bodies, the last body has a space after the colon, and it is
        /// expected to give Unknown Error despite its 401, so the cases hold the parser to the
        /// exact text. The plain sentence, the message of a failed send, maps to the no-contact
        /// message.
        /// </summary>
        [Theory]
        [InlineData("{\"title\":\"Unauthorized\",\"status\":401}", "The username or password is incorrect")]
        [InlineData("{\"status\":409}", "Hybrid Mail Server is offline for maintenance.")]
        [InlineData("{\"status\":404}", "User is locked out.")]
        [InlineData("An error occurred while sending the request.", "No contact with Hybrid Mail Server. Please check your connection.")]
        [InlineData("{\"status\": 401}", "Unknown Error")]
        public void FormatErrorParserNamesEachFailure(string body, string message)
        {
            Assert.Equal(message, FormatErrorParser.Parse(body));
        }

        [Fact]
        public void RuleSetParserSplitsSystemAndUIRules()
        {
            // Only a and c are flagged as system rules. Comparing the name sequences also checks
            // that each list keeps the rule set's order.
            var ruleSet = new RuleSet();
            ruleSet.Rules.Add(new Rule { Name = "a", IsSystemRule = true });
            ruleSet.Rules.Add(new Rule { Name = "b", ScreenName = "MailingOptions" });
            ruleSet.Rules.Add(new Rule { Name = "c", IsSystemRule = true });

            Assert.Equal(new[] { "a", "c" }, RuleSetParser.GetSystemRules(ruleSet).Select(r => r.Name));
            Assert.Equal(new[] { "b" }, RuleSetParser.GetUIRules(ruleSet).Select(r => r.Name));
        }

        [Fact]
        public void MailingProfileManagerSavesListsAndDeletes()
        {
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(directory, "a@mail.example"));
            Directory.CreateDirectory(Path.Combine(directory, "b@mail.example"));
            try
            {
                // The instance is dropped at once: the test relies on constructing it to point the
                // static overloads that take only an email at this directory.
                new MailingProfileManager("a@mail.example", directory);
                MailingProfileManager.SaveProfile(new MailingProfile { Name = "Letters", PapersizeId = 2, Duplex = true }, "a@mail.example");
                MailingProfileManager.SaveProfile(new MailingProfile { Name = "Other" }, "b@mail.example");

                MailingProfile saved = MailingProfileManager.GetProfiles("a@mail.example").Single();
                Assert.Equal("Letters", saved.Name);
                Assert.Equal(2, saved.PapersizeId);
                Assert.True(saved.Duplex);
                Assert.Equal("Letters", MailingProfileManager.GetProfiles(directory, "a@mail.example").Single().Name);

                // An unknown name gives false rather than an exception, and deleting a's profile
                // leaves the one saved under b.
                Assert.False(MailingProfileManager.DeleteProfile("Missing", directory, "a@mail.example"));
                Assert.True(MailingProfileManager.DeleteProfile("Letters", directory, "a@mail.example"));
                Assert.Empty(MailingProfileManager.GetProfiles(directory, "a@mail.example"));
                Assert.Single(MailingProfileManager.GetProfiles(directory, "b@mail.example"));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
