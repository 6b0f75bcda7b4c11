// Stand-in for Windows' sc command and for the service manager's side of running a service:
//   sc create NAME PROGRAM.exe | sc delete NAME | sc start NAME | sc stop NAME | sc query NAME
// "sc run NAME" is what Start launches: like mono-service, it loads the program in a domain whose
// configuration file is PROGRAM.exe.config, calls its Main (ServiceBase.Run is hooked through the
// internal ServiceBase.RunService field), then OnStart, and on a stop request OnStop, then the
// domain's ProcessExit handlers, as the process of a Windows service raises them when it ends.
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;

namespace System.ServiceProcess {

public static class Program {

    private static readonly Type ServiceBaseType = Type.GetType(
        "System.ServiceProcess.ServiceBase, System.ServiceProcess, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

    public static int Main(string[] args) {
        if (args.Length < 2) {
            Console.Error.WriteLine("usage: sc create NAME PROGRAM.exe | delete NAME | start NAME | stop NAME | query NAME");
            return 1;
        }
        string name = args[1];
        try {
            switch (args[0]) {
            case "create":
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServiceController.ServicesKey + name)) {
                    key.SetValue("ImagePath", Path.GetFullPath(args[2]));
                    key.Flush();
                }
                break;
            case "delete":
                Registry.LocalMachine.DeleteSubKeyTree(ServiceController.ServicesKey + name);
                break;
            case "start":
                new ServiceController(name).Start();
                break;
            case "stop":
                new ServiceController(name).Stop();
                break;
            case "run":
                Run(name);
                return 0;
            case "query":
                break;
            default:
                Console.Error.WriteLine("unknown command " + args[0]);
                return 1;
            }
            if (args[0] != "delete") {
                Console.WriteLine("SERVICE_NAME: " + name + "  STATE: " + new ServiceController(name).Status);
            }
            return 0;
        }
        catch (Exception e) {
            Console.Error.WriteLine("[SC] " + args[0] + " FAILED: " + e.Message);
            return 1;
        }
    }

    private static void Run(string name) {
        string program = ServiceController.GetImagePath(name);
        AppDomainSetup setup = new AppDomainSetup();
        setup.ApplicationBase = Path.GetDirectoryName(program);
        setup.ConfigurationFile = program + ".config";
        AppDomain domain = AppDomain.CreateDomain(name, null, setup);
        ServiceRunner runner = (ServiceRunner)domain.CreateInstanceFromAndUnwrap(
            typeof(ServiceRunner).Assembly.Location, typeof(ServiceRunner).FullName);
        try {
            runner.Start(program);
            File.WriteAllText(ServiceController.StateFile(name, "running"), string.Empty);
            while (!File.Exists(ServiceController.StateFile(name, "stop"))) {
                Thread.Sleep(100);
            }
            runner.Stop();
            runner.Exit();
        }
        finally {
            foreach (string kind in new[] { "running", "stop", "pid" }) {
                File.Delete(ServiceController.StateFile(name, kind));
            }
        }
    }

    /// <summary>
    /// Lives in the service's domain: runs the program's Main and the services' OnStart and OnStop.
    /// </summary>
    public class ServiceRunner : MarshalByRefObject {
        private object[] _services = new object[0];

        public void Start(string program) {
            FieldInfo hook = ServiceBaseType.GetField("RunService", BindingFlags.Static | BindingFlags.NonPublic);
            hook.SetValue(null, Delegate.CreateDelegate(hook.FieldType, this, GetType().GetMethod("Capture")));
            MethodInfo main = Assembly.LoadFrom(program).EntryPoint;
            main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { new string[0] });
            foreach (object service in _services) {
                Call(service, "OnStart", new object[] { new string[0] });
            }
        }

        public void Stop() {
            foreach (object service in _services) {
                Call(service, "OnStop", null);
            }
        }

        /// <summary>
        /// Raises ProcessExit here, in the service's domain, and takes its handlers away: at its own
        /// exit Mono runs a second domain's ProcessExit handlers with the first domain current.
        /// </summary>
        public void Exit() {
            FieldInfo field = typeof(AppDomain).GetField("ProcessExit", BindingFlags.Instance | BindingFlags.NonPublic);
            EventHandler handlers = (EventHandler)field.GetValue(AppDomain.CurrentDomain);
            field.SetValue(AppDomain.CurrentDomain, null);
            if (handlers != null) {
                handlers(AppDomain.CurrentDomain, EventArgs.Empty);
            }
        }

        /// <summary>Takes the place of ServiceBase.Run.</summary>
        public void Capture(object[] services) {
            _services = services;
        }

        private static void Call(object service, string method, object[] args) {
            try {
                ServiceBaseType.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args);
            }
            catch (TargetInvocationException e) {
                throw new InvalidOperationException(method + " failed: " + e.InnerException, e.InnerException);
            }
        }
    }
}

}
