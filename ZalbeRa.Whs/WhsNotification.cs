/*
 * Shows and hides one Windows Home Server console notification through a WHSInfo object that all
 * instances share; the first constructor creates and initializes it once under a lock. Each
 * instance tracks its own shown state, so repeated show or hide calls do nothing, and a one-shot
 * timer can hide it after a given time. COM failures from the server are swallowed, so the shown
 * flag still changes when the call fails.
 */
using System;
using log4net;
using Microsoft.HomeServer.SDK.Interop.v1;
using Thread = System.Threading.Thread;
using Timeout = System.Threading.Timeout;
using Timer = System.Threading.Timer;
using System.Runtime.InteropServices;

namespace ZalbeRa.Whs
{
	/// <summary>
	/// Notification
	/// </summary>
	public class WhsNotification
	{
		private static readonly object _infoCreateLock = new object();
		private static WHSInfo _info;
		private static readonly ILog _log = LogManager.GetLogger(typeof(WhsNotification));

		private string _id;
		private Timer _timer;
		private bool _isShown;


		public string Id
		{
			get { return _id; }
		}

		public bool IsShown
		{
			get { return _isShown; }
		}

		public WHS_Notification_Severity Severity { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public object Tag { get; set; }
		/// <summary>
		/// When shown, AddNotification is called again with the same id and the current fields;
		/// when not shown, the call goes through ShowNotification so the flag gets set.
		/// </summary>
		public void UpdateNotification()
		{
			if (!_isShown)
			{
				ShowNotification();
			}
			else
			{
				try
				{
					_info.AddNotification(_id, Severity, Title ?? string.Empty, Description ?? string.Empty, string.Empty, string.Empty, string.Empty);
				}
				catch (COMException)
				{
				}
			}
		}
		public void ShowNotification()
		{
			if (_isShown) return;
			if (_log.IsDebugEnabled)
			{
				_log.DebugFormat("Start showing notification {3}: [{2}] {0}: {1}", Title, Description, Severity, Id);
			}
			try
			{
				try
				{
					_info.AddNotification(_id, Severity, Title ?? string.Empty, Description ?? string.Empty, string.Empty, string.Empty, string.Empty);
				}
				catch (COMException)
				{
				}
			}
			finally
			{
				_isShown = true;
			}
		}

		public void ShowNotification(TimeSpan timeToShow)
		{
			try
			{
				// Shown before the countdown starts, so a short time cannot hide it before it shows.
				ShowNotification();
				// The timer is created once and reused, and Change restarts the countdown: calling
				// with 5 seconds when 3 have passed hides it 5 seconds after the second call.
				if (_timer == null)
					_timer = new Timer(s => HideNotification(), null, timeToShow, Timeout.InfiniteTimeSpan);
				else
					_timer.Change(timeToShow, Timeout.InfiniteTimeSpan);
			}
			catch (Exception x)
			{
				_log.Error("Failed to show notification", x);
				throw;
			}
		}

		public void HideNotification()
		{
			if (!_isShown) return;
			if (_log.IsDebugEnabled)
			{
				_log.DebugFormat("Stop showing notification {3}: [{2}] {0}: {1}", Title, Description, Severity, Id);
			}
			try
			{
				try
				{
					_info.RemoveNotification(_id);
				}
				catch (COMException)
				{
				}

			}
			finally
			{
				_isShown = false;
			}
		}

		public WhsNotification()
			: this(Guid.NewGuid().ToString("N"))
		{ }

		public WhsNotification(string id)
		{
			if (string.IsNullOrEmpty(id))
				throw new ArgumentException("null or empty", "id");
			_id = id;
			Severity = WHS_Notification_Severity.WHS_WARNING;
			// The outer test skips the lock once created; the inner test stops two threads that
			// both saw null from initializing twice.
			if (_info == null)
			{
				lock (_infoCreateLock)
				{
					if (_info == null)
					{
						// Published only after Init, so no instance uses it half set up.
						WHSInfo info = new WHSInfo();
						info.Init(Properties.Constants.ApplicationName);
						_info = info;
					}
				}
			}
		}

	}
}
