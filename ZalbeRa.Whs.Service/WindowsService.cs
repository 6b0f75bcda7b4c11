using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceProcess;
using log4net;
using log4net.Config;
using ZalbeRa.Whs.Logging;
using ZalbeRa.Whs.Service.ErrorReporting;
using ZalbeRa.Whs.Service.Submitters;

namespace ZalbeRa.Whs.Service
{
	/// <summary>
	/// Represents a Windows service.
	/// </summary>
	public class WindowsService : ServiceBase
	{
		#region Fields

		private readonly ILog _log = LogManager.GetLogger(typeof (WindowsService));
		private ServiceHost _host;
		
		#endregion

		/// <summary>
		/// Configures logging for the service.
		/// </summary>
		static WindowsService()
		{
			// Runs once, before any instance exists, so logging is configured before the
			// constructor or OnStart logs anything.
			LogFactory.Configure("Service");
		}

		/// <summary>
		/// IContainer component object
		/// </summary>
		private IContainer components = null;
		public WindowsService()
		{
			try
			{
				InitializeComponent();
			}
			catch (Exception ex)
			{
				_log.Fatal("Failed to create service", ex);
				throw;
			}
		}

		/// <summary>
		/// Handles Start event of the service.
		/// </summary>
		/// <param name="args">String array of a service's arguments.</param>
		protected override void OnStart(string[] args)
		{
			_log.Info("OnStart()");

			// Start arguments are only logged; none of them changes behavior.
			foreach (string argument in args)
				_log.Info("  argument: " + argument);

			try
			{
				// Reading each Instance runs its static initializer, which starts that singleton's
				// timer or error submission. The null tests mainly force that access; a failing
				// initializer throws and is caught below.
				if(UpdateChecker.Instance == null)
					_log.Fatal("No instance: UpdateChecker");
				if(ErrorReportingStats.Instance == null)
					_log.Fatal("No instance: ErrorReportingStats");
				if (SystemInfoSubmitter.Instance == null)
					_log.Fatal("No instance: SystemInfoSubmitter");
				if (AddinsSubmitter.Instance == null)
					_log.Fatal("No instance: AddinsSubmitter");
				if (StorageSubmitter.Instance == null)
					_log.Fatal("No instance: StorageSubmitter");
				if (DisksSubmitter.Instance == null)
					_log.Fatal("No instance: DisksSubmitter");
			}
			catch(Exception ex)
			{
				_log.Fatal("Failed to trigger singletons", ex);
				throw;
			}

			// The singletons are started before the host opens, so the first console call already
			// finds them created.
			try
			{
				_host = new ServiceHost(typeof (SingletonService));
				// These handlers only log; a faulted host is not reopened.
				_host.Faulted += host_Faulted;
				_host.UnknownMessageReceived += host_UnknownMessageReceived;
				_host.Open();
			}
			catch (Exception ex)
			{
				_log.Fatal("Failed to start WCF service", ex);
				throw;
			}

			_log.Info("WCF service now listening.");
		}


		private void host_UnknownMessageReceived(object sender, UnknownMessageReceivedEventArgs e)
		{
			_log.Warn("WCF host received unknown message: " + e.Message.ToString());
		}

		private void host_Faulted(object sender, EventArgs e)
		{
			_log.Warn("WCF host faulted");
		}


		/// <summary>
		/// Handles Stop event of the service.
		/// </summary>
		protected override void OnStop()
		{
			_log.Info("OnStop()");

			// Close errors are logged and not rethrown, so the service stop itself completes.
			try
			{
				if(_host != null)
					_host.Close();
			}
			catch (Exception ex)
			{
				_log.Error("Failed to stop WCF service", ex);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// True if managed resources should be disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify the contents of
		/// this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ServiceName = "ZalbeRa";
		}
		#endregion
	}
}
