/*
 * Declares logging severities and a logger contract with a settable Level, one format string per
 * severity, and one write method per severity that takes a division name and the message text.
 */
using System;

namespace BestHTTP.Logger
{
    /// <summary>
    /// Logging severity levels.
    /// </summary>
    public enum Loglevels
    {
        /// <summary>
        /// Implicit values rise from All = 0 through None = 5 in declaration order.
        /// </summary>
        All = 0,
        Information,
        Warning,
        Error,
        Exception,
        None
    }

    public interface ILogger
    {
        Loglevels Level { get; set; }

        string FormatVerbose { get; set; }
        string FormatInfo { get; set; }
        string FormatWarn { get; set; }
        string FormatErr { get; set; }
        string FormatEx { get; set; }

        void Verbose(string division, string verb);
        void Information(string division, string info);
        void Warning(string division, string warn);
        void Error(string division, string err);
        void Exception(string division, string msg, System.Exception ex);
    }
}
