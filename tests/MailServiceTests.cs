/*
 * Runs the DAL's login, job upload and lookup calls over HTTP against the service the fixture
 * starts, whose answers come from data.json. Header.Token, set by each login and sent by later
 * calls, is shared by all tests. The one test that leaves it bad does no harm, because the others
 * log in first or call only routes the service does not guard.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using HybridMailApp.DAL;
using HybridMailApp.DAL.Models;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The DAL against the stand-in mail service. One class, so Endpoint and Header are used by one
    /// test at a time.
    /// </summary>
    public class MailServiceTests : IClassFixture<MailServiceFixture>
    {
        private readonly MailServiceFixture service;

        public MailServiceTests(MailServiceFixture service)
        {
            this.service = service;
        }

        /// <summary>
        /// The password goes in PasswordHash as plain text, because the service compares that field
        /// with the user's stored Password.
        /// </summary>
        private static Session Login(string email, string password)
        {
            return UserAuthenticator.AuthenticateToken(new Session { User = new ApplicationUser { Email = email, PasswordHash = password } });
        }

        [Fact]
        public void GoodLoginFillsTokenUserAndRuleSet()
        {
            Session session = Login("user@mail.example", "letmein");

            Assert.Null(session.Error);
            Assert.False(string.IsNullOrEmpty(session.Token));
            Assert.Equal(session.Token, Header.Token);
            Assert.Equal("7d3c1c9e-user-0001", session.User.Id);
            Assert.Equal("Alex", session.User.FirstName);
            Assert.Equal("Carter", session.User.LastName);
            Assert.Equal(1, session.User.OrganisationId);
            Assert.Equal(new[] { "Address window check" }, RuleSetParser.GetSystemRules(session.RuleSet).Select(r => r.Name));
            Assert.Equal("coloursimplexbox", RuleSetParser.GetUIRules(session.RuleSet).Single().ControlType);
        }

        [Fact]
        public void WrongPasswordLeavesNoToken()
        {
            Session session = Login("user@mail.example", "wrong");

            Assert.Null(session.Token);
            Assert.Equal("The username or password is incorrect", session.Error.Message);
        }

        [Fact]
        public void NoServiceLeavesNoToken()
        {
            string address = Endpoint.Token;
            // The test expects no listener on loopback port 1, so the send fails. The finally
            // restores the address so the other tests reach the fixture.
            Endpoint.Token = "http://127.0.0.1:1/api/Users/authenticate";
            try
            {
                Session session = Login("user@mail.example", "letmein");

                Assert.Null(session.Token);
                Assert.NotNull(session.Error);
            }
            finally
            {
                Endpoint.Token = address;
            }
        }

        [Fact]
        public async Task JobUploadGivesTheJobItsIdAndCreator()
        {
            Session session = Login("clerk@other.example", "opensesame");
            var dispatcher = new HttpDispatcher();

            session.Job = new JobDTO { FileName = "letter", PageCount = 2 };
            // The service echoes the posted job with only JobId added, numbering from one counter
            // for the fixture's life, so the second upload gets the next id. CreatedUserId coming
            // back as the clerk's id shows the DAL filled it in before posting.
            int first = (await dispatcher.JobUpload(session)).Job.JobId;
            session.Job = new JobDTO { FileName = "letter" };
            Session second = await dispatcher.JobUpload(session);

            Assert.True(first > 0);
            Assert.Equal(first + 1, second.Job.JobId);
            Assert.Equal("5a9b2e41-user-0002", second.Job.CreatedUserId);
            Assert.Equal("letter", second.Job.FileName);
        }

        [Fact]
        public async Task RefusedRequestsKeepTheSessionsJobAndUser()
        {
            Session session = Login("user@mail.example", "letmein");
            var dispatcher = new HttpDispatcher();
            var job = new JobDTO { FileName = "letter" };
            session.Job = job;
            // An unknown bearer token makes each guarded route answer 401. JobUpload then gives
            // null and keeps the session's job instance, while GetUserId throws and leaves the
            // user as login set it.
            Header.Token = "expired";

            Assert.Null(await dispatcher.JobUpload(session));
            Assert.Same(job, session.Job);
            await Assert.ThrowsAsync<HttpRequestException>(() => dispatcher.GetUserId(session));
            Assert.Equal("Alex", session.User.FirstName);
        }

        [Fact]
        public async Task ValuesOrgStringAndThemeAnswerTheData()
        {
            var dispatcher = new HttpDispatcher();

            // The expected lists come from the fixture's own parse of data.json, so the checks
            // follow whatever that file lists, in its order. These GET routes check no token, so
            // no login is needed.
            Assert.Equal(service.Data["PaperSizes"].AsArray().Select(p => (string)p["Name"]), (await dispatcher.GetPapersizes()).Select(p => p.Name));
            Assert.Equal(service.Data["Paperweights"].AsArray().Select(p => (int)p["PaperWeightId"]), (await dispatcher.GetPaperweights()).Select(p => p.PaperWeightId));
            Assert.Equal(service.Data["Envelopes"].AsArray().Select(p => (string)p["Name"]), (await dispatcher.GetEnvelopes()).Select(p => p.Name));
            Assert.Equal("ORG-0002-EXAMPLE", await dispatcher.GetOrgString("clerk@other.example"));
            // An unknown email, and an organisation with no Theme or no such organisation, each
            // get a 404 from the service, which the DAL reports as null.
            Assert.Null(await dispatcher.GetOrgString("nobody@mail.example"));
            Assert.Contains("#1F4E79", await dispatcher.GetCustomTheme(1));
            Assert.Null(await dispatcher.GetCustomTheme(2));
        }
    }
}
