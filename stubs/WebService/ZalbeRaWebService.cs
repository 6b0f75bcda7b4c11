// Stand-in for the ZalbeRa web service: hosts IZalbeRaService at the client's address (003's
// ZalbeRaServiceEndpoint setting) on this machine. It holds the releases given on its command line
// (RELEASEID=VERSION ...) and answers GetLatestVersion with the newest of them; it prints what it
// receives on arrival with its values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Instances.Contracts;
using ZalbeRa.Net.Contracts;

namespace ZalbeRa.Stubs.WebService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ZalbeRaWebService : IZalbeRaService
    {
        private readonly List<ReleaseInfo> _releases;

        public ZalbeRaWebService(IEnumerable<ReleaseInfo> releases)
        {
            _releases = releases.ToList();
        }

        public static void Main(string[] args)
        {
            ZalbeRaWebService service = new ZalbeRaWebService(args.Select(a => a.Split(new[] { '=' }, 2))
                .Select(p => new ReleaseInfo { ReleaseId = int.Parse(p[0]), VersionString = p[1] }));
            Uri address;
            using (ZalbeRaServiceClientFactory client = new ZalbeRaServiceClientFactory())
            {
                address = client.Endpoint;
            }
            ServiceHost host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(IZalbeRaService), new BasicHttpBinding { MaxReceivedMessageSize = 1048576 }, address);
            host.Open();
            Console.WriteLine("ZalbeRa web service listening at {0} with releases: {1}", address,
                string.Join(", ", service._releases.Select(Describe)));
            Thread.Sleep(Timeout.Infinite);
        }

        public ReleaseInfo GetLatestVersion(LatestVersionQuery query)
        {
            ReleaseInfo latest = _releases.OrderByDescending(r => r.ReleaseId).FirstOrDefault();
            Received("GetLatestVersion", query, latest == null ? "none" : Describe(latest));
            return latest;
        }

        public void UpdateSystemInfo(WhsSystemInfo info)
        {
            Received("UpdateSystemInfo", info);
        }

        public void UpdateStorageInfo(WhsStorageInfo info)
        {
            Received("UpdateStorageInfo", info);
        }

        public void UpdateDisks(Guid instanceId, List<WhsDiskInfo> disks)
        {
            Received("UpdateDisks", instanceId, disks);
        }

        public void UpdateInstalledAddins(Guid instanceId, List<WhsAddinInfo> addins)
        {
            Received("UpdateInstalledAddins", instanceId, addins);
        }

        public void SubmitErrorReport(Guid instanceId, WhsErrorReport report)
        {
            Received("SubmitErrorReport", instanceId, report);
        }

        private static void Received(string operation, params object[] values)
        {
            Console.WriteLine("{0} {1}: {2}", DateTime.Now, operation, string.Join("; ", values.Select(Describe)));
        }

        private static string Describe(object value)
        {
            if (value is string || value is Guid)
                return value.ToString();
            if (value is IEnumerable)
                return "[" + string.Join(" | ", ((IEnumerable)value).Cast<object>().Select(Describe)) + "]";
            return string.Join(", ", value.GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(value, null))
                .Concat(value.GetType().GetFields().Select(f => f.Name + "=" + f.GetValue(value))));
        }
    }
}
