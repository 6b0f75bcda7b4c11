/*
 * Checks that the factory reports NotInstalled once the service's registry key is gone; the
 * assembly attribute makes every test in this assembly run one at a time.
 */
using Microsoft.Win32;
using Xunit;
using ZalbeRa.Whs.Contracts;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalbeRa.Tests
{
    public class ContractsTests
    {
        [Fact]
        public void ServiceThatIsNotInstalledReadsNotInstalled()
        {
            // Passing false means a key that is already absent is not an error.
            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Services\" + SingletonServiceFactory.WindowsServiceName, false);
            using (var factory = new SingletonServiceFactory())
            {
                Assert.Equal(SingletonServiceFactory.ServiceStatus.NotInstalled, factory.IsWindowsServiceRunning());
            }
        }
    }
}
