// Stand-in for the licence server (it can't be had here). It refuses every request: whatever it is
// sent, it answers 6, the code of ActivationResponses.INV_REQUEST.
using System.Net;

namespace ActivationServices
{
    public static class LicenseServer
    {
        /// <summary>
        /// Takes one request text and the proxy it would go through; never grants anything.
        /// </summary>
        public static int Send(string request, IWebProxy proxy)
        {
            return 6;
        }
    }
}
