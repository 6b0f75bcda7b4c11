// Stand-in for the home-server SDK's Microsoft.HomeServer.SDK.Interop.v1 (WHSInfo, WHSInfoClass):
// each notification added or removed is written as a line on the program's output; the domain
// name is this machine's.
using System;

namespace Microsoft.HomeServer.SDK.Interop.v1
{
    public enum WHS_Notification_Severity
    {
        WHS_INFO,
        WHS_WARNING,
        WHS_ERROR
    }

    public class WHSInfoClass
    {
        private string _applicationName;

        public void Init(string applicationName)
        {
            _applicationName = applicationName;
        }

        public string GetDomainName()
        {
            return Environment.UserDomainName;
        }

        public void AddNotification(string uniqueId, WHS_Notification_Severity severity, string header,
            string description, string helpFilename, string helpSection, string helpLink)
        {
            Console.WriteLine("[home server] {0} notification {1} of {2} shown: [{3}] {4}: {5}",
                DateTime.Now, uniqueId, _applicationName, severity, header, description);
        }

        public void RemoveNotification(string uniqueId)
        {
            Console.WriteLine("[home server] {0} notification {1} of {2} removed",
                DateTime.Now, uniqueId, _applicationName);
        }
    }

    /// <summary>The interface name by which the SDK's callers create a WHSInfoClass.</summary>
    public class WHSInfo : WHSInfoClass
    {
    }
}
