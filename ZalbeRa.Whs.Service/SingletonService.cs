/*
 * Serves the remote calls of the WCF host that WindowsService opens for this type, passing each
 * one to a process-wide singleton or to the persisted Settings. Every method runs its work in a
 * try block, logs a failure under its own name and rethrows, so the error still reaches the
 * client. Writes go through SetErrorReportsSubmissionEnabled, which both stores the flag and
 * starts or stops error submission, keeping the setting and the submitter in step.
 */
using System;
using log4net;
using Microsoft.HomeServer.SDK.Interop.v1;
using ZalbeRa.Whs.Contracts;
using ZalbeRa.Whs.ErrorReporting;
using ZalbeRa.Whs.Service.ErrorReporting;
using ZalbeRa.Whs.Service.Properties;

namespace ZalbeRa.Whs.Service
{
	public class SingletonService : ISingletonService
	{
		private readonly WHSInfoClass _whsInfo;
		private readonly ILog _log = LogManager.GetLogger(typeof(SingletonService));
		
		public SingletonService()
		{
			_whsInfo = new WHSInfoClass();
			_whsInfo.Init(ZalbeRa.Whs.Properties.Constants.ApplicationName);
		}

		public SettingsAll GetAllSettings()
		{
			try
			{
				return new SettingsAll
				{
					ErrorReportsSubmissionEnabled = IsErrorReportsSubmissionEnabled()
				};
			}
			catch (Exception ex)
			{
				_log.Error("GetAllSettings() failed", ex);
				throw;
			}
		}

		public void SetAllSettings(SettingsAll s)
		{
			try
			{
				// Passing false defers the save, so the single Settings.Default.Save below writes
				// all settings at once.
				SetErrorReportsSubmissionEnabled(s.ErrorReportsSubmissionEnabled, false);
				Settings.Default.Save();
			}
			catch (Exception ex)
			{
				_log.Error("SetAllSettings() failed", ex);
				throw;
			}
		}

		public DateTime GetLastUpdateCheck()
		{
			try
			{
				return UpdateChecker.Instance.LastCheck;
			}
			catch (Exception ex)
			{
				_log.Error("GetLastUpdateCheck() failed", ex);
				throw;
			}
		}

		public Instances.Contracts.ReleaseInfo GetNewerVersion()
		{
			try
			{
				return UpdateChecker.Instance.NewVersion;
			}
			catch (Exception ex)
			{
				_log.Error("GetNewerVersion() failed", ex);
				throw;
			}
		}

		public Instances.Contracts.ReleaseInfo CheckNewerVersionNow()
		{
			try
			{
				UpdateChecker c = UpdateChecker.Instance;
				// Runs the check synchronously under UpdateChecker's lock, so the NewVersion read
				// next comes from this check; it is null when the server reports no newer release.
				c.DoCheckManually();
				return c.NewVersion;
			}
			catch (Exception ex)
			{
				_log.Error("CheckNewerVersionNow() failed", ex);
				throw;
			}
		}

		public bool IsErrorReportsSubmissionEnabled()
		{
			try
			{
				return Settings.Default.EnableErrorReportsSubmission;
			}
			catch (Exception ex)
			{
				_log.Error("IsErrorReportsSubmissionEnabled() failed", ex);
				throw;
			}
		}

		public void SetErrorReportsSubmissionEnabled(bool enable)
		{
			SetErrorReportsSubmissionEnabled(enable, true);
		}
		/// <summary>
		/// The setting is written before the submitter is started or stopped; with save false it
		/// stays in memory until some later Save.
		/// </summary>
		public void SetErrorReportsSubmissionEnabled(bool enable, bool save)
		{
			try
			{
				Settings.Default.EnableErrorReportsSubmission = enable;
				if(save)
					Settings.Default.Save();

				if (enable)
					ErrorReportingSingleton.Instance.StartSubmittingErrors();
				else
					ErrorReportingSingleton.Instance.StopSubmittingErrors(true);
			}
			catch (Exception ex)
			{
				_log.Error("SetErrorReportsSubmissionEnabled() failed", ex);
				throw;
			}
		}

		public ErrorReportingStatus GetErrorReportingStatus()
		{
			try
			{
				// The first access to ErrorReportingStats.Instance creates it, which subscribes to
				// submission events and may start submitting; UnsubmittedErrors is queried live,
				// not cached.
				ErrorReportingStats s = ErrorReportingStats.Instance;
				return new ErrorReportingStatus
				{
					IsSubmitting = s.IsSubmitting,
					Progress = s.SubmittingProgress,
					Submitted = s.SubmittedErrors,
					Unsubmitted = s.UnsubmittedErrors
				};
			}
			catch (Exception ex)
			{
				_log.Error("GetErrorReportingStatus() failed", ex);
				throw;
			}
		}
	}
}
