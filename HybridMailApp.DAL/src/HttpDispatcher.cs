/*
 * Wraps the calls this mail app makes to its web API: it gets a token, loads the user and the rule
 * set, creates a job, uploads its file and reads lookup lists and a theme. All requests go through
 * the one shared Client, and most of them post the session's user or job as JSON and write the
 * parsed reply back into the same Session object. The calls depend on each other's results:
 * GetUserId fills the user's Id and then fetches the rule set, JobUpload copies that Id into the
 * job and stores the server's job, and SendFile reads the job's JobId and FileName. Failures are
 * reported in different ways: GetToken records them in session.Error, GetUserId and the rule-set
 * fetch rethrow, and the remaining calls return false or null.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using HybridMailApp.DAL.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using HybridMailApp.BLL.Utilities;
using System.Windows;
using System.Collections.Generic;

namespace HybridMailApp.DAL
{
    public class HttpDispatcher
    {
        /// <summary>
        /// Every request in this class is sent through this one instance, so replacing it affects
        /// all later calls, including any headers or base address set on it.
        /// </summary>
        public HttpClient Client { get; set; }

        // Constructor
        public HttpDispatcher()
        {
            // No base address is set here, so the Endpoint values must resolve to absolute URIs or
            // SendAsync and GetAsync will throw.
            Client = new HttpClient();
        }

        /// <summary>
        ///     Get Session token from API
        /// </summary>
        /// <param name="session"></param>
        /// <returns>Session Object With Auth Token</returns>
        public async Task<Session> GetToken(Session session)
        {
            try
            {
                using (var req = new HttpRequestMessage(HttpMethod.Post, Endpoint.Token))
                {
                    // The request body is the whole serialized session.User, so it carries the
                    // credentials that user object holds.
                    string json = JsonConvert.SerializeObject(session.User); //ApplicationUser as JSON

                    using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                    {
                        req.Content = content;

                        using (var response = await Client.SendAsync(req, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false))
                        {
                            // The body is read into Token before the status check, so on a
                            // non-success status Token already holds the error body when the catch
                            // runs.
                            session.Token = await response.Content.ReadAsStringAsync();
                            response.EnsureSuccessStatusCode();

                            return session;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Nothing is rethrown, so the caller must check session.Error to tell a failed
                // login from a good one.
                session.Error = new AuthenticationError
                {
                    Message = FormatErrorParser.Parse(ex.Message)
                };

                return session;
            }
        }

        /// <summary>
        ///     Sends an HTTP request to the api and recieves a return of an account
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public async Task<ApplicationUser> GetUserId(Session session)
        {
            try
            {         
                using (var request = new HttpRequestMessage(HttpMethod.Post, Endpoint.User))
                {
                    string json = JsonConvert.SerializeObject(session.User); //ApplicationUser as JSON

                    using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                    {                        
                        // The authorization value comes from Header.Bearer and not from
                        // session.Token, which this method never reads.
                        request.Headers.Add(Header.Authorization, Header.Bearer);
                        request.Content = content;

                        using (var response = await Client.SendAsync(request, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false))
                        {
                            // A failed request throws here, before the user fields are touched or
                            // the rule set is requested.
                            response.EnsureSuccessStatusCode();
                            // The property lookups on the dynamic JObject are case-sensitive, so
                            // the reply must use these exact camel-case names.
                            dynamic responseObject = JObject.Parse(await response.Content.ReadAsStringAsync());
                            session.User.Id = responseObject.id;                            
                            session.User.FirstName = responseObject.firstName;
                            session.User.LastName = responseObject.lastName;
                            session.User.OrganisationId = responseObject.organisationId;

                            // This runs after the user fields are set, so the rule-set request
                            // body already contains the new Id, names and OrganisationId; its bool
                            // result is ignored and any failure propagates through the rethrow
                            // below.
                            await GetRuleSetAsync(session);

                            return session.User;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // A bare throw keeps the original stack trace, so the caller sees the real HTTP or
                // parse error.
                throw;
            }
        }

        /// <summary>
        ///     Gets the Rules and Templates for rendering a PDF document
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        private async Task<bool> GetRuleSetAsync(Session session)
        {
            // Called only from GetUserId in this class; on any error it logs and rethrows instead
            // of returning false.
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, Endpoint.RuleSet))
                {
                    string json = JsonConvert.SerializeObject(session.User); //ApplicationUser as JSON

                    using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                    {
                        request.Headers.Add(Header.Authorization, Header.Bearer);
                        request.Content = content;

                        using (var response = await Client.SendAsync(request, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();

                            dynamic responseObject = JObject.Parse(await response.Content.ReadAsStringAsync());

                            // Set RuleSet Object
                            session.RuleSet = responseObject.ToObject<RuleSet>();

                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        ///     Sends a file to the API
        /// </summary>
        /// <param name="file"></param>
        /// <param name="session"></param>
        /// <returns></returns>
        public async Task<bool> SendFile(string file, Session session)
        {

            // With SFTP mode on, nothing is uploaded and the result is always false; the try block
            // contains no call that can throw.
            if (session.SFTPModeEnabled)
            {
                try
                {
                    return false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
            }

            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, Endpoint.Job))
                {

                    using (var content = new MultipartFormDataContent())
                    {
                        // A null session.User or session.Job throws here, and the catch below
                        // turns that into a false result.
                        var userId = session.User.Id;
                        var jobId = session.Job.JobId;
                        var fileName = session.Job.FileName;

                        // FileMode.Open throws if the file is missing. The catch below then turns
                        // that into false. It is only read, so a read-only file uploads too.
                        var stream = new System.IO.FileStream(file, FileMode.Open, FileAccess.Read);

                        // The form part name is the full local path in file, while the file name
                        // sent to the server is session.Job.FileName; disposing the multipart
                        // content also disposes this stream part.
                        content.Add(new StreamContent(stream), file, fileName);


                        request.Headers.Add(Header.Authorization, Header.Bearer);

                        // These two parts are added without a form name, so they can be told apart
                        // only by their position after the file: user Id first, then job Id.
                        content.Add(new StringContent(userId, Encoding.UTF8));
                        content.Add(new StringContent(jobId.ToString(), Encoding.UTF8));

                        request.Content = content;
                 
                        // ResponseHeadersRead returns as soon as the headers arrive, and only the
                        // status code is checked; the response body is never read.
                        using (var response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        ///     Creates a new job in the DB
        /// </summary>
        /// <returns></returns>
        public async Task<Session> JobUpload(Session s)
        {
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Post, Endpoint.JobData))
                {

                    // CreatedUserId is set before serializing so it travels in the request body;
                    // the assignment stays on s.Job even if the request later fails.
                    s.Job.CreatedUserId = s.User.Id;
                    string json = JsonConvert.SerializeObject(s.Job);
                    Console.WriteLine(s.Job.GetType());

                    using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                    {
                        request.Headers.Add(Header.Authorization, Header.Bearer);
                        request.Content = content;

                        using (var response = await Client.SendAsync(request, HttpCompletionOption.ResponseContentRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();

                            // The reply is parsed as a JSON object, so a body that is an array or
                            // plain text throws and ends in the null return.
                            dynamic responseObject = JObject.Parse(await response.Content.ReadAsStringAsync());

                            // Set Job Object
                            s.Job = responseObject.ToObject<JobDTO>();
                            
                            return s;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Returns null on failure; s.Job keeps the job that was sent.
                return null;
            }
        }

        /// <summary>
        ///     Gets a Organisation String
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public async Task<string> GetOrgString(string email)
        {
            try
            {
                var result = await Client.GetAsync(Endpoint.OrgString + "/" + email);

                // If response is good
                if (result.IsSuccessStatusCode)
                {
                    // The raw body string is returned as it arrives, without any JSON decoding.
                    return await result.Content.ReadAsStringAsync();
                }

                // A non-success status and an exception both give null, so a caller cannot tell a
                // missing organisation from a network error.
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        ///     Gets the list of papersizes
        /// </summary>
        /// <returns></returns>
        public async Task<List<PaperSize>> GetPapersizes()
        {
            try
            {
                var result = await Client.GetAsync(Endpoint.Papersizes);

                // If response is good
                if (result.IsSuccessStatusCode)
                {
                    // The body must be a JSON array: "[]" gives an empty list, while a body of
                    // null gives a null list, the same value as a failure.
                    return JsonConvert.DeserializeObject<List<PaperSize>>(await result.Content.ReadAsStringAsync());
                }
                // Unlike SendFile, a non-success status returns null here without throwing.
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        ///     Gets the list of paperweights
        /// </summary>
        /// <returns></returns>
        public async Task<List<Paperweight>> GetPaperweights()
        {
            try
            {
                var result = await Client.GetAsync(Endpoint.Paperweights);

                // If response is good
                if (result.IsSuccessStatusCode)
                {
                    // An empty array deserializes to an empty list, which a caller can tell apart
                    // from the null returned on failure.
                    return JsonConvert.DeserializeObject<List<Paperweight>>(await result.Content.ReadAsStringAsync());
                }
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        ///     Gets the list of envelopes
        /// </summary>
        /// <returns></returns>
        public async Task<List<EnvelopeSize>> GetEnvelopes()
        {
            try
            {
                var result = await Client.GetAsync(Endpoint.Envelopes);

                // If response is good
                if (result.IsSuccessStatusCode)
                {
                    // The reply is read into EnvelopeSize items; members that the JSON does not
                    // contain keep their default values.
                    return JsonConvert.DeserializeObject<List<EnvelopeSize>>(await result.Content.ReadAsStringAsync());
                }
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        ///     Gets the Custom theme
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetCustomTheme(Int32 organisationid)
        {
            try
            {
                // The id goes into the query string, so organisationid 42 gives CustomTheme +
                // "?OrganisationId=42"; no authorization header is added.
                var result = await Client.GetAsync(Endpoint.CustomTheme + "?OrganisationId=" + organisationid.ToString());

                // If response is good
                if (result.IsSuccessStatusCode)
                {
                    // The theme is returned as the raw response text; parsing it is left to the
                    // caller.
                    return await result.Content.ReadAsStringAsync();
                }

                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Errors are only written to the console, and the caller receives null, the same
                // value as for a non-success status.
                return null;
            }
        }
    }
}
