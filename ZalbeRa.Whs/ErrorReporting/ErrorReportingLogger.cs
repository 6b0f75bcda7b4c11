using log4net.Appender;

namespace ZalbeRa.Whs.ErrorReporting
{
    /// <summary>
    /// This is a custom log4net logging destination used by ZalbeRa instance
    /// to send error reports. Upon reaching the log engine, each logging event
    /// is sent to ErrorReportingService instance (project ZalbeRaErrorReporting)
    /// which determines what to do with the event. This workaround is necessary
    /// because the add-in is loaded by WSB/DE into multiple instances which use
    /// the same log4net configuration file so the ErrorReportingService only owns
    /// a reference to one of the many log4net instances running in the process.
    /// </summary>
    public sealed class ErrorReportingLogger : AppenderSkeleton
    {
        /// <summary>
        /// Called by log4net's AppenderSkeleton for each event that passes the threshold and
        /// filters. Every event is forwarded unchanged; this appender does no formatting or
        /// filtering of its own.
        /// </summary>
        protected override void Append(log4net.Core.LoggingEvent le)
        {
            // We should not fail here, even if the singleton object fails to establish
            // a link to the name pipe error reporting service.
            try
            {
                // Any exception is swallowed, so a failing Instance or AddLoggingEvent drops the
                // event and never reaches the code that logged it.
                ErrorReportingSingleton.Instance.AddLoggingEvent(le);
            }
            catch
            {
            }
        }
    }
}
