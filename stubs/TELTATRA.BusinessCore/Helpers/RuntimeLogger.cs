// Stand-in for the maker's shared library TELTATRA.BusinessCore, which can't be had.
using System;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>
    /// Hands log entries to <see cref="Logger" />.
    /// </summary>
    public class RuntimeLogger : ILogger
    {
        /// <inheritdoc />
        public void Log(LogType logType, TraceType traceType, string message)
        {
            Logger.Log(logType, traceType, message);
        }

        /// <inheritdoc />
        public void LogException(Exception exception, TraceType traceType, string message = null)
        {
            Logger.LogException(exception, traceType, message);
        }
    }
}
