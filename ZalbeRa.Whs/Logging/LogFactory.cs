using System;
using System.IO;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using ZalbeRa.Whs.ErrorReporting;

namespace ZalbeRa.Whs.Logging
{
	/// <summary>
	/// Sets up log4net for one program of the product.
	/// </summary>
	public static class LogFactory
	{
		/// <summary>
		/// Logs to &lt;name&gt;.log in the application's folder, and hands ERROR and above to
		/// ErrorReportingLogger, which turns them into error reports.
		/// </summary>
		public static void Configure(string name)
		{
			PatternLayout layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
			layout.ActivateOptions();

			FileAppender file = new FileAppender
			                    	{
			                    		File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".log"),
			                    		AppendToFile = true,
			                    		LockingModel = new FileAppender.MinimalLock(),
			                    		Layout = layout
			                    	};
			file.ActivateOptions();

			ErrorReportingLogger errors = new ErrorReportingLogger {Threshold = Level.Error};
			errors.ActivateOptions();

			BasicConfigurator.Configure(file, errors);
		}
	}
}
