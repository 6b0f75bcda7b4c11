using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using log4net;
using log4net.Core;
using ZalbeRa.Net.Contracts;
using ZalbeRa.Whs.Properties;

namespace ZalbeRa.Whs.ErrorReporting
{
	/// <summary>
	/// Turns the ERROR and FATAL events of every process of the product into error reports.
	/// Waiting reports are kept in memory, saved every ErrorReportingPersistIntervalSeconds as files
	/// in ReportsFolder, which all processes share, and sent by the process that called
	/// StartSubmittingErrors (the service). What this class logs of its own failures stays below
	/// ERROR, so it never reports itself.
	/// </summary>
	public sealed class ErrorReportingSingleton
	{
		/// <summary>
		/// What one error report carries.
		/// </summary>
		public class ErrorInfo
		{
			public DateTime Time { get; set; }
			public string Level { get; set; }
			public string Logger { get; set; }
			public string Message { get; set; }
			public string Exception { get; set; }
		}

		public delegate void ErrorSubmittedHandler(ErrorInfo error, int index, int totalErrorCount);

		/// <summary>
		/// Raised by a pass that has reports to send: index 0 (error null) once when it starts,
		/// then 1 to totalErrorCount after each report sent.
		/// </summary>
		public event ErrorSubmittedHandler OnErrorSubmitted;

		public static readonly string ReportsFolder = Path.Combine(Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZalbeRa"), "ErrorReports");

		/// <summary>
		/// How soon after StartSubmittingErrors the first pass runs.
		/// </summary>
		private static readonly TimeSpan FirstSubmitDelay = TimeSpan.FromSeconds(2);

		private static readonly ErrorReportingSingleton _instance = new ErrorReportingSingleton();
		public static ErrorReportingSingleton Instance
		{
			get { return _instance; }
		}

		private readonly ILog _log = LogManager.GetLogger(typeof(ErrorReportingSingleton));
		private readonly XmlSerializer _serializer = new XmlSerializer(typeof(ErrorInfo));
		private readonly List<ErrorInfo> _unsaved = new List<ErrorInfo>();
		private readonly Dictionary<string, DateTime> _lastAdded = new Dictionary<string, DateTime>();
		private readonly object _timerLock = new object();
		private readonly object _submitLock = new object();
		private readonly Timer _persistTimer;
		private Timer _submitTimer;

		private ErrorReportingSingleton()
		{
			TimeSpan persist = TimeSpan.FromSeconds(Settings.Default.ErrorReportingPersistIntervalSeconds);
			_persistTimer = new Timer(s => Persist(), null, persist, persist);
			AppDomain.CurrentDomain.ProcessExit += (s, e) => Persist();
		}

		/// <summary>
		/// An ERROR or FATAL event becomes a waiting report, unless the same report was added
		/// within the last ErrorReportingFilterIntervalSeconds.
		/// </summary>
		public void AddLoggingEvent(LoggingEvent le)
		{
			if (le.Level < Level.Error)
				return;

			ErrorInfo error = new ErrorInfo
			                  	{
			                  		Time = le.TimeStamp,
			                  		Level = le.Level.Name,
			                  		Logger = le.LoggerName,
			                  		Message = le.RenderedMessage,
			                  		Exception = le.GetExceptionString()
			                  	};
			string key = error.Level + "|" + error.Logger + "|" + error.Message + "|" + error.Exception;
			TimeSpan filter = TimeSpan.FromSeconds(Settings.Default.ErrorReportingFilterIntervalSeconds);
			lock (_unsaved)
			{
				DateTime last;
				if (_lastAdded.TryGetValue(key, out last) && error.Time - last < filter)
					return;
				_lastAdded[key] = error.Time;
				_unsaved.Add(error);
			}
		}

		/// <summary>
		/// Reports waiting in this process's memory and in ReportsFolder.
		/// </summary>
		public int GetUnsubmittedErrorCount()
		{
			lock (_unsaved)
			{
				return _unsaved.Count + SavedReports().Length;
			}
		}

		/// <summary>
		/// From now on, sends the waiting reports soon, then every ErrorReportingSubmitIntervalSeconds.
		/// </summary>
		public void StartSubmittingErrors()
		{
			lock (_timerLock)
			{
				if (_submitTimer == null)
					_submitTimer = new Timer(s => SubmitErrors(), null, FirstSubmitDelay,
						TimeSpan.FromSeconds(Settings.Default.ErrorReportingSubmitIntervalSeconds));
			}
		}

		/// <summary>
		/// Sends no more reports from now on.
		/// </summary>
		/// <param name="waitForRunningPass">true: return only once a pass that is sending now has
		/// ended.</param>
		public void StopSubmittingErrors(bool waitForRunningPass)
		{
			lock (_timerLock)
			{
				if (_submitTimer != null)
				{
					_submitTimer.Dispose();
					_submitTimer = null;
				}
			}
			if (waitForRunningPass)
			{
				lock (_submitLock)
				{
				}
			}
		}

		private string[] SavedReports()
		{
			return Directory.Exists(ReportsFolder) ? Directory.GetFiles(ReportsFolder, "*.xml") : new string[0];
		}

		private void Persist()
		{
			try
			{
				lock (_unsaved)
				{
					while (_unsaved.Count > 0)
					{
						Directory.CreateDirectory(ReportsFolder);
						string file = Path.Combine(ReportsFolder,
							_unsaved[0].Time.ToUniversalTime().Ticks + "-" + Guid.NewGuid().ToString("N"));
						MemoryStream report = new MemoryStream();
						_serializer.Serialize(report, _unsaved[0]);
						// Written under another name first, so that no process reads half a report.
						File.WriteAllBytes(file + ".tmp", report.ToArray());
						File.Move(file + ".tmp", file + ".xml");
						_unsaved.RemoveAt(0);
					}
				}
			}
			catch (Exception ex)
			{
				_log.Warn("Failed to save error reports", ex);
			}
		}

		/// <summary>
		/// One pass: each waiting report is sent with the instance id, and removed once sent.
		/// </summary>
		private void SubmitErrors()
		{
			lock (_submitLock)
			{
				try
				{
					lock (_timerLock)
					{
						if (_submitTimer == null)
							return;
					}
					Persist();
					string[] files = SavedReports();
					if (files.Length == 0)
						return;
					Array.Sort(files);
					RaiseErrorSubmitted(null, 0, files.Length);

					Guid instanceId = ZalbeRaRegistry.GetInstanceId();
					using (ZalbeRaServiceClientFactory serviceClientFactory = new ZalbeRaServiceClientFactory())
					{
						for (int i = 0; i < files.Length; ++i)
						{
							ErrorInfo error;
							using (FileStream stream = File.OpenRead(files[i]))
								error = (ErrorInfo)_serializer.Deserialize(stream);
							serviceClientFactory.CreateChannel().SubmitErrorReport(instanceId, new WhsErrorReport
							                                                                   	{
							                                                                   		Time = error.Time,
							                                                                   		Level = error.Level,
							                                                                   		Logger = error.Logger,
							                                                                   		Message = error.Message,
							                                                                   		Exception = error.Exception
							                                                                   	});
							File.Delete(files[i]);
							RaiseErrorSubmitted(error, i + 1, files.Length);
						}
					}
				}
				catch (Exception ex)
				{
					_log.Warn("Failed to submit error reports", ex);
				}
			}
		}

		private void RaiseErrorSubmitted(ErrorInfo error, int index, int totalErrorCount)
		{
			ErrorSubmittedHandler handler = OnErrorSubmitted;
			if (handler != null)
				handler(error, index, totalErrorCount);
		}
	}
}
