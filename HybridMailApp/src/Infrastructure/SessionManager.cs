/*
 * A single app-wide static slot for the current session, which forget-user sets to null.
 */
using HybridMailApp.DAL.Models;

namespace HybridMailApp.Infrastructure
{
    public static class SessionManager
    {
        public static Session CurrentSession { get; set; }
    }
}
