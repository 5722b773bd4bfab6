/*
 * Turns a raw error message into a user-facing sentence by searching it for JSON status fields or
 * a transport-failure phrase.
 */
using System;

namespace HybridMailApp.BLL.Utilities
{
    public static class FormatErrorParser
    {
        public static string Parse(string message)
        {
            // Checks run in order, so a message holding several markers gets the first match; a
            // null message throws.
            if (message.Contains("\"status\":401"))
                return "The username or password is incorrect";
            if (message.Contains("\"status\":409"))
                return "Hybrid Mail Server is offline for maintenance.";
            if (message.Contains("\"status\":404"))
                return "User is locked out.";
            if (message.Contains("An error occurred while sending the request."))
                return "No contact with Hybrid Mail Server. Please check your connection.";
            else
                return "Unknown Error";
        }
    }
}
