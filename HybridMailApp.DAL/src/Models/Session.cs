/*
 * Holds one signed-in user's state across pages: the user and token, the rules, the job being
 * built, and the option lists. Every property is a plain settable one with no default, so lists
 * and references stay null until code sets them.
 */
using System.Collections.Generic;

namespace HybridMailApp.DAL.Models
{
    /// <summary>
    /// Everything one signed-in user's run of the app carries from page to page.
    /// </summary>
    public class Session
    {
        public ApplicationUser User { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Non-null after a failed sign-in, and its Message then gives the reason.
        /// </summary>
        public AuthenticationError Error { get; set; }
        public RuleSet RuleSet { get; set; }
        public JobDTO Job { get; set; }
        public string File { get; set; }
        public int PageCount { get; set; }
        public bool DemoSession { get; set; }
        public bool SFTPModeEnabled { get; set; }
        public List<PaperSize> PaperSizes { get; set; }
        public List<Paperweight> Paperweights { get; set; }
        public List<EnvelopeSize> EnvelopeSizes { get; set; }
    }

    public class ApplicationUser
    {
        public string Email { get; set; }
        public string PasswordHash { get; set; }
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int OrganisationId { get; set; }
    }

    public class AuthenticationError
    {
        public string Message { get; set; }
    }
}
