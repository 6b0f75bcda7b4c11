/*
 * Gives a client a net.tcp WCF channel to ISingletonService and controls the Windows service that
 * hosts it. The constructor builds the binding, points the factory at the endpoint from
 * application settings and opens it, so Channel can hand out proxies right away. The service
 * controller is created once and refreshed before every status read, since ServiceController
 * caches status. Dispose closes the factory and releases the controller; both are held for the
 * object's lifetime.
 */
using log4net;
using System;
using System.ServiceModel;
using System.ServiceProcess;

namespace ZalbeRa.Whs.Contracts {

public sealed class SingletonServiceFactory : IDisposable {

    public const string WindowsServiceName = "ZalbeRa";
    public enum ServiceStatus {
        NotInstalled, Running, Stopped
    }

    private readonly ILog _log = LogManager.GetLogger(typeof(SingletonServiceFactory));

    private ChannelFactory<ISingletonService> _factory;
    /// <summary>
    /// Bound to the service name only; whether such a service exists is checked when its status is
    /// first read.
    /// </summary>
    private ServiceController _serviceController =
        new ServiceController(WindowsServiceName);

    public SingletonServiceFactory() {
        NetTcpBinding b = new NetTcpBinding();
        // Limits in bytes: 1 MiB per received message and an 8 MiB buffer pool; connects and
        // closes give up after 10 seconds, sends and receives after 10 minutes.
        b.MaxReceivedMessageSize = 1048576;
        b.MaxBufferPoolSize = 8388608;
        b.OpenTimeout = new TimeSpan(0, 0, 10);
        b.CloseTimeout = new TimeSpan(0, 0, 10);
        b.ReceiveTimeout = new TimeSpan(0, 10, 0);
        b.SendTimeout = new TimeSpan(0, 10, 0);
        b.TransferMode = TransferMode.Streamed;
        _factory = new ChannelFactory<ISingletonService>(
            b,
            new EndpointAddress(new Uri(Properties.Settings.Default.SingletonServiceEndpoint)));
        _factory.Faulted += factory_Faulted;
        _factory.Open();
    }

    public ISingletonService Channel {
        // Each read creates a new proxy from the shared factory rather than returning a cached
        // one.
        get { return _factory.CreateChannel(); }
    }

    public Uri Endpoint {
        get { return _factory.Endpoint.Address.Uri; }
    }

    public CommunicationState State {
        get { return _factory.State; }
    }

    /// <summary>
    /// Reports NotInstalled when reading the status throws InvalidOperationException, which
    /// ServiceController raises for an unknown service name; any other failure is logged and
    /// rethrown. Every state other than Running, including StartPending or StopPending, maps to
    /// Stopped.
    /// </summary>
    public ServiceStatus IsWindowsServiceRunning() {
        try {
            _serviceController.Refresh();
            return _serviceController.Status == ServiceControllerStatus.Running
                ? ServiceStatus.Running : ServiceStatus.Stopped;
        }
        catch (InvalidOperationException e) {
            _log.Warn("Windows Home Server on Facebook Service not installed?", e);
            return ServiceStatus.NotInstalled;
        }
        catch (Exception e) {
            _log.Error("Failed to determine Windows Home Server on Facebook Service status"
                , e);
            throw;
        }
    }

    public void StartWindowsService() {
        if (_log.IsDebugEnabled) {
            _log.Debug("Starting Windows Home Server on Facebook service...");
        }
        try {
            _serviceController.Start();
            // The timeout is counted from the Start call; the loop below waits through
            // StartPending. With the default 00:01:00 the wait gives up one minute after that.
            DateTime endTime = DateTime.Now.Add(
                Properties.Settings.Default.SingeltonServiceStartStopTimeout);
            while (true) {
                _serviceController.Refresh();
                if (_serviceController.Status == ServiceControllerStatus.Running) {
                    break;
                }
                else if (_serviceController.Status == ServiceControllerStatus.Stopped) {
                    // A Stopped state after Start means the service exited during startup, so
                    // waiting longer would not help.
                    throw new Exception(
                        "Service did stop on start. See application event log for startup errors.");
                }
                if (DateTime.Now >= endTime) {
                    throw new Exception(
                        "Windows Home Server on Facebook service did not start within "
                        + Properties.Settings.Default.SingeltonServiceStartStopTimeout);
                }
            }
            _log.Info("Started Windows Home Server on Facebook service");
        }
        catch (Exception e) {
            _log.Error("Failed to start Windows Home Server on Facebook Service", e);
            throw;
        }
    }

    public void StopWindowsService() {
        if (_log.IsDebugEnabled) {
            _log.Debug("Stopping Windows Home Server on Facebook service...");
        }
        try {
            _serviceController.Stop();
            // WaitForStatus throws System.ServiceProcess.TimeoutException if Stopped is not
            // reached in time; the catch logs it and rethrows.
            _serviceController.WaitForStatus(ServiceControllerStatus.Stopped,
                Properties.Settings.Default.SingeltonServiceStartStopTimeout);
            _log.Info("Stopped Windows Home Server on Facebook service");
        }
        catch (Exception e) {
            _log.Error("Failed to stop Windows Home Server on Facebook Service", e);
            throw;
        }
    }

    /// <summary>
    /// Only logs; the faulted factory is kept, and Dispose still calls Close on it.
    /// </summary>
    private void factory_Faulted(object sender, EventArgs e) {
        _log.Warn("WCF client faulted");
    }

    public void Dispose() {
        if (_factory != null) {
            _factory.Close();
        }
        _serviceController.Dispose();
    }
}

}
