/*
 * Carries the Day value that an event's handlers receive when it changes.
 */
using System;

namespace HybridMailApp.Controls
{
    public class DayChangedEventArgs : EventArgs
    {
        public Day Day { get; private set; }

        public DayChangedEventArgs(Day day)
        {
            Day = day;
        }
    }
}
