// Stand-in for the maker's shared library TELTATRA.BusinessCore, which can't be had:
// each entry is written as one line through System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>
    /// Writes log entries, one line each, through <see cref="Trace" />.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Logs the name of the calling member.
        /// </summary>
        public static void LogTrace(TraceType traceType, [CallerMemberName] string memberName = null)
        {
            Trace.WriteLine($"{DateTime.Now:O} Trace {traceType}: {memberName}");
        }

        /// <summary>
        /// Logs a message.
        /// </summary>
        public static void Log(LogType logType, TraceType traceType, string message)
        {
            Trace.WriteLine($"{DateTime.Now:O} {logType} {traceType}: {message}");
        }

        /// <summary>
        /// Logs an exception, after the message when one is given.
        /// </summary>
        public static void LogException(Exception exception, TraceType traceType, string message = null)
        {
            Log(LogType.Error, traceType, $"{message} {exception?.GetType().Name}: {exception?.Message}".Trim());
        }
    }

    /// <summary>
    /// The part of the product that writes an entry.
    /// </summary>
    public enum TraceType
    {
        HubCommon
    }

    /// <summary>
    /// The severity of an entry.
    /// </summary>
    public enum LogType
    {
        Error,
        Warning
    }
}
