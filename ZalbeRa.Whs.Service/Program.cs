/*
 * Entry point that runs a single WindowsService under the service control manager.
 */
using System.ServiceProcess;

namespace ZalbeRa.Whs.Service
{
    public static class Program
    {
        public static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new WindowsService() });
        }
    }
}
