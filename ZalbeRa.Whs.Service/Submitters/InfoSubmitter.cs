using System;
using log4net;
using ZalbeRa.Whs.Service.Properties;

namespace ZalbeRa.Whs.Service.Submitters
{
	/// <summary>
	/// Abstract base class for classes that submit information to the server.
	/// </summary>
	public abstract class InfoSubmitter<T>
	{	
		#region Fields

		/// <summary>
		/// Serializes timer ticks and SubmitNow so two submissions never run at once for one
		/// submitter.
		/// </summary>
		private readonly object _submitLock = new object();
		protected readonly ILog _log;
		private System.Threading.Timer _timer;

		#endregion


		#region Properties

		/// <summary>
		/// Gets the UTC time of last submit.
		/// </summary>
		/// <value>
		/// The UTC time of last submit.
		/// </value>
		public DateTime LastSubmit { get; private set; }


		/// <summary>
		/// Gets the last information that was submitted.
		/// </summary>
		/// <value>
		/// Info that was last submitted.
		/// </value>
		public T LastInfo { get; private set; }

		#endregion


		#region Protected members

		/// <summary>
		/// Initializes a new instance of the <see cref="InfoSubmitter&lt;T&gt;"/> class.
		/// </summary>
		protected InfoSubmitter()
		{
			// GetType() gives the concrete subclass, so log entries are named after the actual
			// submitter.
			_log = LogManager.GetLogger(GetType());
			if (_log.IsDebugEnabled)
				_log.Debug("Creating submitter");

			try
			{
				LastSubmit = DateTime.MinValue;

				// First run after one second, then every SubmitInfoIntervalMinutes; 15 minutes
				// gives a period of 900000 ms.
				_timer = new System.Threading.Timer(OnTick, null,
					1000, 60000 * Settings.Default.SubmitInfoIntervalMinutes);
			}
			catch (Exception ex)
			{
				_log.Fatal("Failed to create submitter", ex);
				throw;
			}
		}

		
		/// <summary>
		/// Does actual info submission.
		/// This method shouldn't be called directly.
		/// </summary>
		/// <returns>Info that was submitted.</returns>
		protected abstract T DoSubmitInternal();

		#endregion

		#region Private members

		/// <summary>
		/// Runs on a thread-pool thread; the exception is swallowed here so a failed submit waits
		/// for the next tick.
		/// </summary>
		private void OnTick(object state)
		{
			try
			{
				DoSubmit();
			}
			catch (Exception ex)
			{
				_log.Warn("Failed to submit information", ex);
			}
		}

		
		/// <summary>
		/// Does immediate information submission upon user request.
		/// This method is used by user-oriented applications and
		/// should not be used by service code. The service submits
		/// information periodically on its own.
		/// </summary>
		public void SubmitNow()
		{
			_log.Info("Submitting information manually...");

			try
			{
				DoSubmit();
			}
			catch (Exception ex)
			{
				_log.Error("Failed to submit information manually", ex);
				throw;
			}
		}

		private void DoSubmit()
		{
			lock (_submitLock)
			{
				try
				{
					if (_log.IsDebugEnabled)
						_log.Debug("Submit information...");

					// LastInfo and LastSubmit change only after DoSubmitInternal returns, so a
					// failed submit keeps the previous values.
					LastInfo = DoSubmitInternal();
					LastSubmit = DateTime.Now;
				}
				catch (Exception ex)
				{
					_log.Error("Failed to submit information", ex);
					throw;
				}
			}
		}
		#endregion
	}
}
