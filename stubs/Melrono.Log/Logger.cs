// Stand-in for Melrono.Log, the maker's logging library, which cannot be had.
// A small working replacement: entries at a level, raised through LogReceived.
using System;

namespace Melrono.Log
{
    public enum LogLevel
    {
        Trace,
        Info,
        Warning,
        Error
    }

    public class LogItem
    {
        public LogItem(LogLevel level, string source, string message, Exception exception = null)
        {
            Level = level;
            Source = source;
            Message = message;
            Exception = exception;
            Time = DateTime.Now;
        }

        public LogLevel Level { get; }
        public string Source { get; set; }
        public string Message { get; }
        public Exception Exception { get; }
        public DateTime Time { get; }

        public override string ToString()
        {
            return $"[{Time:HH:mm:ss}] [{Level}] [{Source}] {Message}";
        }
    }

    public class LogReceivedEventArgs : EventArgs
    {
        public LogReceivedEventArgs(LogItem log)
        {
            Log = log;
        }

        public LogItem Log { get; }
    }

    public class Logger
    {
        public event EventHandler<LogReceivedEventArgs> LogReceived;

        public void Log(LogItem log)
        {
            LogReceived?.Invoke(this, new LogReceivedEventArgs(log));
        }

        public void Log(LogLevel level, string message)
        {
            Log(new LogItem(level, string.Empty, message));
        }

        public void Trace(string message) => Log(LogLevel.Trace, message);
        public void Trace<T>(string message) => Log(new LogItem(LogLevel.Trace, typeof(T).Name, message));
        public void Info(string message) => Log(LogLevel.Info, message);
        public void Info<T>(string message) => Log(new LogItem(LogLevel.Info, typeof(T).Name, message));
        public void Warn(string message) => Log(LogLevel.Warning, message);
        public void Warn<T>(string message) => Log(new LogItem(LogLevel.Warning, typeof(T).Name, message));

        public void Error(Exception exception)
        {
            Log(new LogItem(LogLevel.Error, exception?.Source ?? string.Empty, exception?.Message, exception));
        }
    }
}
