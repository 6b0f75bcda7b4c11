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
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        public static void Install()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\" + SingletonServiceFactory.WindowsServiceName))
            {
                key.SetValue("ImagePath", Path.Combine(Folder, "ZalbeRa.Whs.Service.exe"));
            }
        }

        public static void Start()
        {
            Install();
            using (var factory = new SingletonServiceFactory())
            {
                if (factory.IsWindowsServiceRunning() != SingletonServiceFactory.ServiceStatus.Running)
                    factory.StartWindowsService();
            }
        }

        public static void Stop()
        {
            using (var factory = new SingletonServiceFactory())
            {
                if (factory.IsWindowsServiceRunning() == SingletonServiceFactory.ServiceStatus.Running)
                    factory.StopWindowsService();
            }
        }

        public static T Call<T>(Func<ISingletonService, T> call)
        {
            using (var factory = new SingletonServiceFactory())
            {
                return call(factory.Channel);
            }
        }
    }
}
