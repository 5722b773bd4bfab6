/*
 * Builds the service's request URLs by appending route paths to a base address read from the
 * MAIL_SERVICE_API environment variable, or a default when it is unset.
 */
using System;

namespace HybridMailApp.DAL
{
    public static class Endpoint
    {
        /// <summary>
        /// Each URL below copies Base once when the class is initialized, so changing Base later
        /// does not update them.
        /// </summary>
        public static string Base = Environment.GetEnvironmentVariable("MAIL_SERVICE_API") ?? "https://mail-service.example/api/";

        public static string Token = Base + "Users/authenticate";
        public static string User = Base + "Users/UserID";

        public static string Job = Base + "Jobs/File";

        public static string JobData = Base + "Jobs/JobData";

        public static string RuleSet = Base + "Rules";

        public static string Paperweights = Base + "Values/GetPaperweights";
        public static string Papersizes = Base + "Values/GetPapersizes";
        public static string Envelopes = Base + "Values/GetEnvelopes";
        public static string ApiVersion = Base + "Values/Version";
        public static string OrgString = Base + "Users/OrgString";
        public static string CustomTheme = Base + "Theme/GetTheme";

    }
}
