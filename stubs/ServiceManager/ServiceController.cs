// Stand-in for the Windows service manager's System.ServiceProcess.ServiceController (Mono's throws
// NotImplementedException). A service is installed when the registry holds
// HKLM\SYSTEM\CurrentControlSet\Services\<name> with its ImagePath; a started service runs in a
// process of its own (see Program.Run), whose state is kept in files under ServiceController.StateFolder.
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace System.ServiceProcess {

public enum ServiceControllerStatus {
    Stopped = 1, StartPending = 2, StopPending = 3, Running = 4
}

/// <summary>
/// Thrown by WaitForStatus when the status is not reached in time.
/// </summary>
public class TimeoutException : SystemException {
    public TimeoutException(string message) : base(message) {
    }
}

public class ServiceController : Component {

    public static readonly string StateFolder = Path.Combine(Path.GetTempPath(), "ServiceManager");
    internal const string ServicesKey = @"SYSTEM\CurrentControlSet\Services\";

    private readonly string _name;
    private ServiceControllerStatus? _status;

    public ServiceController(string name) {
        _name = name;
    }

    /// <summary>
    /// The status read at the first call after construction or Refresh; a service that is not
    /// installed throws InvalidOperationException.
    /// </summary>
    public ServiceControllerStatus Status {
        get {
            if (!_status.HasValue) {
                GetImagePath(_name);
                if (!IsProcessAlive()) {
                    _status = ServiceControllerStatus.Stopped;
                } else if (File.Exists(StateFile("stop"))) {
                    _status = ServiceControllerStatus.StopPending;
                } else {
                    _status = File.Exists(StateFile("running"))
                        ? ServiceControllerStatus.Running : ServiceControllerStatus.StartPending;
                }
            }
            return _status.Value;
        }
    }

    public void Refresh() {
        _status = null;
    }

    /// <summary>
    /// Starts the service's program through "sc run", with MONO_IOMAP=all, in the program's own
    /// folder; its console output goes to &lt;name&gt;.out in StateFolder.
    /// </summary>
    public void Start() {
        Refresh();
        if (Status != ServiceControllerStatus.Stopped) {
            throw new InvalidOperationException("An instance of the service " + _name + " is already running.");
        }
        Directory.CreateDirectory(StateFolder);
        File.Delete(StateFile("running"));
        File.Delete(StateFile("stop"));
        ProcessStartInfo psi = new ProcessStartInfo("/bin/sh");
        psi.Arguments = "-c \"exec mono \\\"$0\\\" run \\\"$1\\\" </dev/null >>\\\"$2\\\" 2>&1\" \""
            + new Uri(typeof(ServiceController).Assembly.CodeBase).LocalPath + "\" \"" + _name + "\" \"" + StateFile("out") + "\"";
        psi.UseShellExecute = false;
        psi.WorkingDirectory = Path.GetDirectoryName(GetImagePath(_name));
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process p = Process.Start(psi)) {
            File.WriteAllText(StateFile("pid"), p.Id.ToString());
        }
        Refresh();
    }

    /// <summary>
    /// Asks the running service to stop; its process calls OnStop and ends.
    /// </summary>
    public void Stop() {
        Refresh();
        if (Status == ServiceControllerStatus.Stopped) {
            throw new InvalidOperationException("The service " + _name + " is not running.");
        }
        File.WriteAllText(StateFile("stop"), string.Empty);
        Refresh();
    }

    public void WaitForStatus(ServiceControllerStatus desiredStatus) {
        WaitForStatus(desiredStatus, TimeSpan.MaxValue);
    }

    public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout) {
        DateTime start = DateTime.UtcNow;
        while (true) {
            Refresh();
            if (Status == desiredStatus) {
                return;
            }
            if (timeout != TimeSpan.MaxValue && DateTime.UtcNow - start > timeout) {
                throw new TimeoutException("The service " + _name + " did not reach " + desiredStatus + " within " + timeout);
            }
            Thread.Sleep(100);
        }
    }

    internal static string GetImagePath(string name) {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKey + name)) {
            string path = key == null ? null : key.GetValue("ImagePath") as string;
            if (path == null) {
                throw new InvalidOperationException("Service " + name + " was not found on computer '.'.");
            }
            return path;
        }
    }

    internal static string StateFile(string name, string kind) {
        return Path.Combine(StateFolder, name + "." + kind);
    }

    private string StateFile(string kind) {
        return StateFile(_name, kind);
    }

    private bool IsProcessAlive() {
        int pid;
        if (!File.Exists(StateFile("pid")) || !int.TryParse(File.ReadAllText(StateFile("pid")), out pid)) {
            return false;
        }
        try {
            using (Process p = Process.GetProcessById(pid)) {
                return !p.HasExited;
            }
        }
        catch (ArgumentException) {
            return false;
        }
    }
}

}
