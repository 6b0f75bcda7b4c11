/*
 * Helpers that drive the installed service and the web service for the tests. ServiceHelper
 * registers the service by writing its ImagePath under the Services key. It then starts, stops or
 * calls the service, opening and disposing a fresh SingletonServiceFactory for each operation.
 * WebServiceProcess launches the web-service executable with the releases to offer as arguments
 * and collects its standard output on a background reader. Its constructor blocks until
 * "listening" appears, and Wait polls any condition every 200 ms for up to 30 s.
 */
using System;
using System.IO;
using Microsoft.Win32;
using ZalbeRa.Whs.Contracts;

namespace ZalbeRa.Tests
{
    /// <summary>
    /// Installs, starts and stops the service built beside the tests, through the service-manager
    /// stand-in, as sc create / SingletonServiceFactory do.
    /// </summary>
    public static class ServiceHelper
    {
        /// <summary>
        /// The tests' output folder, where the service executable and the web-service executable
        /// are looked up.
        /// </summary>
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        public static void Install()
        {
            // CreateSubKey opens the key when it already exists, so Install can be repeated;
            // ImagePath is simply overwritten.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\" + SingletonServiceFactory.WindowsServiceName))
            {
                key.SetValue("ImagePath", Path.Combine(Folder, "ZalbeRa.Whs.Service.exe"));
                key.Flush();
            }
        }

        public static void Start()
        {
            // Installing first lets Start work even after a test has deleted the service key.
            Install();
            using (var factory = new SingletonServiceFactory())
            {
                // Starting is skipped when the service already reads Running, so Start can be
                // called repeatedly.
                if (factory.IsWindowsServiceRunning() != SingletonServiceFactory.ServiceStatus.Running)
                    factory.StartWindowsService();
            }
        }

        public static void Stop()
        {
            using (var factory = new SingletonServiceFactory())
            {
                // Only a running service is stopped, so calling Stop on a stopped service does
                // nothing.
                if (factory.IsWindowsServiceRunning() == SingletonServiceFactory.ServiceStatus.Running)
                    factory.StopWindowsService();
            }
        }

        public static T Call<T>(Func<ISingletonService, T> call)
        {
            using (var factory = new SingletonServiceFactory())
            {
                // The factory is disposed as soon as call returns, so call must finish all its use
                // of the channel before returning.
                return call(factory.Channel);
            }
        }
    }
}

namespace ZalbeRa.Tests
{
    using System.Diagnostics;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// The web-service stand-in, started as its README says, with its output collected.
    /// </summary>
    public sealed class WebServiceProcess : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();

        public WebServiceProcess(params string[] releases)
        {
            _process = new Process
            {
                StartInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(ServiceHelper.Folder, "ZalbeRaWebService.exe") + "\" " + string.Join(" ", releases))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                }
            };
            // Output events arrive on another thread; the lock keeps appends and Output's ToString
            // from interleaving. A null Data at the end of the stream adds only a line break.
            _process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.Start();
            _process.BeginOutputReadLine();
            // The constructor returns only after the process has printed "listening", and throws
            // TimeoutException if that takes more than 30 s.
            WaitFor("listening");
        }

        public string Output
        {
            get { lock (_output) return _output.ToString(); }
        }

        /// <summary>Waits up to 30 s for the text to appear in the output, and returns the output.</summary>
        public string WaitFor(string text)
        {
            // Output is read a second time on a match, so the returned text can hold lines that
            // arrived after the check.
            return Wait(() => Output.Contains(text) ? Output : null, "web service output with " + text);
        }

        /// <summary>
        /// Calls until once at once, then every 200 ms, until it gives a non-null value. After 30 s
        /// of nulls it throws TimeoutException naming what. T must be a class so that null can mean
        /// "not yet"; boolean conditions return "" or null.
        /// </summary>
        public static T Wait<T>(Func<T> until, string what) where T : class
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            for (T result = until(); ; result = until())
            {
                if (result != null)
                    return result;
                if (DateTime.Now > end)
                    throw new TimeoutException("no " + what);
                Thread.Sleep(200);
            }
        }

        public void Dispose()
        {
            // Kill and then WaitForExit, so a following WebServiceProcess does not start while
            // this one still runs.
            _process.Kill();
            _process.WaitForExit();
        }
    }
}
