/*
 * Tracks how many error reports have been submitted, and whether a submission run is under way and
 * how far it has got, by listening to submission callbacks from the shared error-reporting
 * singleton. The constructor restores the saved count, subscribes the handler, and starts
 * submission only when settings enable it. Each callback with a positive index raises the count,
 * unless it repeats the previous index, and updates progress and saved state. A non-positive index
 * marks the start of a run. The unsubmitted count is read live from the shared singleton.
 */
using System;
using ZalbeRa.Whs.ErrorReporting;
using log4net;
using ZalbeRa.Whs.Service.Properties;

namespace ZalbeRa.Whs.Service.ErrorReporting
{
    public sealed class ServiceErrorReporting
    {
        #region Fields

        private readonly ILog _log = LogManager.GetLogger(typeof(ServiceErrorReporting));
        /// <summary>
        /// Starts at -1, and is set back at the start of each run, so the first real index (1 or
        /// more) is never mistaken for a repeat.
        /// </summary>
        private int _lastSubmittedErrorIndex = -1;

        #endregion Fields

        #region Constructors

        private ServiceErrorReporting()
        {
            if (_log.IsDebugEnabled) _log.Debug("Creating singleton");

            try
            {
                // If the saved state can't be read, counting restarts from zero instead of failing
                // construction.
                try
                {
                    SubmittedErrors = States.Default.SubmittedErrors;
                }
                catch
                {
                    _log.Warn("Failed to read SubmittedErrors state");
                    SubmittedErrors = 0;
                }

                // When idle, progress reads 1, the same value set when a run finishes.
                IsSubmitting = false;
                SubmittingProgress = 1;

                // The handler is attached before submission starts, so callbacks raised once it
                // begins reach it.
                ErrorReportingSingleton.Instance.OnErrorSubmitted += OnErrorSubmitted;

                if (Settings.Default.EnableErrorReportsSubmission)
                    ErrorReportingSingleton.Instance.StartSubmittingErrors();
            }
            catch (Exception ex)
            {
                _log.Fatal("Failed to create singleton", ex);
                // Rethrowing here fails the static initializer, so reading Instance throws
                // TypeInitializationException.
                throw;
            }
        }

        #endregion Constructors

        #region Singleton

        /// <summary>
        /// Built by the static initializer, so the constructor runs once, when the type is first
        /// used.
        /// </summary>
        private static readonly ServiceErrorReporting _instance = new ServiceErrorReporting();
        public static ServiceErrorReporting Instance
        {
            get { return _instance; }
        }

        #endregion Singleton

        #region Public methods

        public int SubmittedErrors { get; private set; }
        public bool IsSubmitting { get; private set; }
        public float SubmittingProgress { get; private set; }

        public int UnsubmittedErrors
        {
            // Not cached; it is queried on every read.
            get { return ErrorReportingSingleton.Instance.GetUnsubmittedErrorCount(); }
        }

        #endregion Public methods

        #region Event handlers

        /// <summary>
        /// index is the position of the submitted error within a run of totalErrorCount; for
        /// example, index 3 of 4 gives progress 0.75.
        /// </summary>
        private void OnErrorSubmitted(ErrorReportingSingleton.ErrorInfo error, int index, int totalErrorCount)
        {
            // Submission is starting
            if (index <= 0)
            {
                IsSubmitting = true;
                SubmittingProgress = 0;
                _lastSubmittedErrorIndex = -1;
                return;
            }

            // Sanity check: don't count the same index twice in one run
            if (_lastSubmittedErrorIndex != index)
            {
                // Increment SubmittedErrors, re calculate progress and save state
                SubmittedErrors++;
                _lastSubmittedErrorIndex = index;
                IsSubmitting = true;
                // The float cast avoids integer division, which would give 0 until the final
                // error.
                SubmittingProgress = (float)index / totalErrorCount;
                // Saved after every error, so the count survives a restart.
                States.Default.SubmittedErrors = SubmittedErrors;
                States.Default.Save();
            }

            // If all errors were submitted, we're done
            if (index >= totalErrorCount)
            {
                // This runs even for a repeated index, so a repeat of the final index still ends
                // the run.
                IsSubmitting = false;
                SubmittingProgress = 1;
            }
        }

        #endregion Event handlers
    }
}
