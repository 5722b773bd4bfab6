/*
 * Holds the shared access token and builds the Authorization header name and Bearer value for
 * requests.
 */
namespace HybridMailApp.DAL
{
    public static class Header
    {
        public static string Token { get; set; }

        public static string Bearer
        {
            get
            {
                return "Bearer " + Token;
            }
        }

        public static string Authorization = "Authorization";
    }
}
