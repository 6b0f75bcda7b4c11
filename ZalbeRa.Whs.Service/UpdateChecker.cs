/*
 * Asks the server whether a release newer than the version id hard-coded here exists, both on a
 * timer and on demand, and keeps the result in NewVersion and LastCheck. After each successful
 * check the result is shown by updating or hiding a Home Server notification. The check time is
 * persisted so it survives restarts. Timer and manual checks share one lock, so two checks never
 * run at the same time.
 */
using System;
using Instances.Contracts;
using log4net;
using Microsoft.HomeServer.SDK.Interop.v1;
using ZalbeRa.Net.Contracts;
using ZalbeRa.Whs.Properties;
using ZalbeRa.Whs.Service.Properties;
using Resources = ZalbeRa.Whs.Service.Properties.Resources;

namespace ZalbeRa.Whs.Service
{
	public sealed class UpdateChecker
	{
		private readonly ILog _log = LogManager.GetLogger(typeof (UpdateChecker));
		private readonly object _checkLock = new object();
		/// <summary>
		/// Kept in a field so the timer stays referenced and keeps firing.
		/// </summary>
		private System.Threading.Timer _timer;
		private readonly WhsNotification _notification;

		private static readonly UpdateChecker _instance = new UpdateChecker();
		public static UpdateChecker Instance
		{
			get { return _instance; }
		}


		private UpdateChecker()
		{
			if (_log.IsDebugEnabled)
				_log.Debug("Creating singleton");

			try
			{
				_notification = new WhsNotification(Constants.UpdateNotificationId)
				                	{Severity = WHS_Notification_Severity.WHS_INFO};

				try
				{
					// If the persisted state cannot be read, LastCheck falls back to MinValue and
					// keeps that value until the first successful check.
					LastCheck = States.Default.CheckUpdateLastCheck;
				}
				catch
				{
					_log.Warn("Failed to read CheckUpdateLastCheck state");
					LastCheck = DateTime.MinValue;
				}

				// The first check runs after one second, then every CheckUpdateIntervalMinutes; a
				// setting of 60 gives 60000 × 60 = 3,600,000 ms.
				_timer = new System.Threading.Timer(OnTick, null,
					1000, 60000 * Settings.Default.CheckUpdateIntervalMinutes);
			}
			catch (Exception ex)
			{
				_log.Fatal("Failed to create singleton", ex);
				throw;
			}
		}

		/// <summary>
		/// Exceptions are logged and swallowed here, because an exception escaping a timer callback
		/// would end the process; DoCheckManually rethrows instead, so its caller sees the failure.
		/// </summary>
		private void OnTick(object state)
		{
			try
			{
				DoCheck();
			}
			catch (Exception ex)
			{
				_log.Warn("Failed to check for update", ex);
			}
		}
		public void DoCheckManually()
		{
			_log.Info("Checking for update manually...");

			try
			{
				DoCheck();
			}
			catch (Exception ex)
			{
				_log.Error("Failed to check for update manually", ex);
				throw;
			}
		}

		private void DoCheck()
		{
			lock (_checkLock)
			{
				try
				{
					if(_log.IsDebugEnabled)
						_log.DebugFormat("Checking for update for {0} (#{1})...", "CTP1 r9", 17);

					using (ZalbeRaServiceClientFactory serviceClientFactory = new ZalbeRaServiceClientFactory())
					{
						LatestVersionQuery query = new LatestVersionQuery
						{
							ProductId = ZalbeRaVersion.ProductId,
							CurrentVersionId = 17,
							InstanceId = ZalbeRaRegistry.GetInstanceId()
						};
						ReleaseInfo result = serviceClientFactory.CreateChannel().GetLatestVersion(query);
						// The same value 17 is sent as the current version and used as the bar: a
						// ReleaseId of 18 sets NewVersion, while 17 or lower clears it.
						if (result.ReleaseId > 17)
							NewVersion = result;
						else
							NewVersion = null;
					}
					// This line is reached only when the server call succeeded, so a failed check
					// leaves LastCheck, NewVersion and the notification unchanged.
					LastCheck = DateTime.Now;
					States.Default.CheckUpdateLastCheck = LastCheck;
					States.Default.Save();

					if (NewVersion == null)
					{
						_log.Info("No new update found");
						_notification.HideNotification();
					}
					else
					{
						_log.Info("Update found: " + NewVersion.VersionString);
						_notification.Title = string.Format(Resources.txtUpdateAvailableNotificationTitle, NewVersion.VersionString);
						_notification.Description = string.Format(Resources.txtUpdateAvailableNotificationDesc, NewVersion.VersionString);
						_notification.UpdateNotification();
					}
				}
				catch (Exception ex)
				{
					_log.Error("Failed to check for update", ex);
					throw;
				}
			}
		}
		public DateTime LastCheck { get; private set; }
		public ReleaseInfo NewVersion { get; private set; }
	}
}
