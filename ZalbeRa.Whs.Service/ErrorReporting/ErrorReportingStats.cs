using System;
using log4net;
using ZalbeRa.Whs.ErrorReporting;
using ZalbeRa.Whs.Service.Properties;

namespace ZalbeRa.Whs.Service.ErrorReporting
{
	public sealed class ErrorReportingStats
	{
		private readonly ILog _log = LogManager.GetLogger(typeof (ErrorReportingStats));

		/// <summary>
		/// Index of the last counted submission in the current pass; -1 means none yet, so the
		/// first positive index of each pass is always counted.
		/// </summary>
		private int _lastSubmittedErrorIndex = -1;

		private static readonly ErrorReportingStats _instance = new ErrorReportingStats();
		public static ErrorReportingStats Instance
		{
			get { return _instance; }
		}
		private ErrorReportingStats()
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Creating singleton");

			try
			{
				try
				{
					SubmittedErrors = States.Default.SubmittedErrors;
				}
				catch
				{
					_log.Warn("Failed to read SubmittedErrors state");
					SubmittedErrors = 0;
				}

				IsSubmitting = false;
				SubmittingProgress = 1.0f;

				// Subscribed before submission starts, so the first submission events are not
				// missed.
				ErrorReportingSingleton.Instance.OnErrorSubmitted += OnErrorSubmitted;

				if(Settings.Default.EnableErrorReportsSubmission)
					ErrorReportingSingleton.Instance.StartSubmittingErrors();
			}
			catch (Exception ex)
			{
				_log.Fatal("Failed to create singleton", ex);
				throw;
			}
		}

		public int SubmittedErrors { get; private set; }
		public bool IsSubmitting { get; private set; }
		public float SubmittingProgress { get; private set; }
		public int UnsubmittedErrors
		{
			get { return ErrorReportingSingleton.Instance.GetUnsubmittedErrorCount(); }
		}


		/// <summary>
		/// Index 0 or lower marks the start of a batch; a positive index means that many errors are
		/// done. A repeated index within a batch is counted only once. Example: index 3 of 4 gives
		/// progress 0.75; index 4 of 4 ends the batch at 1.0.
		/// </summary>
		void OnErrorSubmitted(ErrorReportingSingleton.ErrorInfo error, int index, int totalErrorCount)
		{
			if (index <= 0)
			{
				IsSubmitting = true;
				SubmittingProgress = 0;
				_lastSubmittedErrorIndex = -1;
			}
			else
			{
				if(_lastSubmittedErrorIndex != index)
				{
					++SubmittedErrors;
					_lastSubmittedErrorIndex = index;
					IsSubmitting = true;
					SubmittingProgress = (float)index / totalErrorCount;

					// The running total is saved after every counted error so it survives a
					// restart.
					States.Default.SubmittedErrors = SubmittedErrors;
					States.Default.Save();
				}
				if (index >= totalErrorCount)
				{
					IsSubmitting = false;
					SubmittingProgress = 1.0f;
				}
			}
		}
	}
}
