using HybridMailApp.BLL.Utilities;
using HybridMailApp.DAL.Models;
using System;
using System.Threading.Tasks;

namespace HybridMailApp.DAL
{
    /// <summary>
    /// Signs a user in for the Login page. On success the session holds the token, the user and the
    /// rule set; on any failure Token is null and Error says why.
    /// </summary>
    public static class UserAuthenticator
    {
        /// <summary>
        /// Blocks the caller; the requests run on the thread pool, so a UI thread that waits here
        /// cannot deadlock them.
        /// </summary>
        public static Session AuthenticateToken(Session session)
        {
            return Task.Run(() => AuthenticateAsync(session)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The old API signs in the same way.
        /// </summary>
        public static Session AuthenticateToken(Session session, bool isOldApi)
        {
            return AuthenticateToken(session);
        }

        private static async Task<Session> AuthenticateAsync(Session session)
        {
            HttpDispatcher dispatcher = new HttpDispatcher();

            await dispatcher.GetToken(session);

            if (session.Error != null)
            {
                // GetToken leaves the failed response's body in Token; that body tells the reason.
                if (!string.IsNullOrEmpty(session.Token))
                {
                    session.Error.Message = FormatErrorParser.Parse(session.Token);
                }
                session.Token = null;
                return session;
            }

            Header.Token = session.Token;

            try
            {
                await dispatcher.GetUserId(session);
            }
            catch (Exception ex)
            {
                session.Error = new AuthenticationError { Message = FormatErrorParser.Parse(ex.Message) };
                session.Token = null;
            }

            return session;
        }
    }
}
