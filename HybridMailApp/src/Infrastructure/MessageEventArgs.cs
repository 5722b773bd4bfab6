/*
 * Event data carrying a text message, which is set after construction.
 */
using System;

namespace HybridMailApp.Infrastructure
{
    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs()
        {

        }
        public string Message { get; set; }
    }
}
