/*
 * Holds one log message and its time as settable properties, with no checks or defaults.
 */
using System;

namespace Common
{
    //*******************************************************************************
    // LogEntry
    //
    public class LogEntry
    {
        public LogEntry() { }
        

        public String Message { get; set; }
        public DateTime Time { get; set; }

    }
}
