// Stand-in for the maker's shared library TELTATRA.BusinessCore, which can't be had.
using System;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Writes log entries.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs a message.
        /// </summary>
        void Log(LogType logType, TraceType traceType, string message);

        /// <summary>
        /// Logs an exception, after the message when one is given.
        /// </summary>
        void LogException(Exception exception, TraceType traceType, string message = null);
    }
}
