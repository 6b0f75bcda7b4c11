/*
 * Exercises the installed service end to end through SingletonServiceFactory. It checks the status
 * changes across a start and a stop, channel calls failing while the service is stopped, and
 * settings written through the channel surviving a restart.
 */
using System;
using Xunit;
using ZalbeRa.Whs.Contracts;

namespace ZalbeRa.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void ServiceStartsServesAndStopsThroughTheFactory()
        {
            // Install then Stop puts the service in a known Stopped state, whatever an earlier
            // test left behind.
            ServiceHelper.Install();
            ServiceHelper.Stop();
            using (var factory = new SingletonServiceFactory())
            {
                Assert.Equal(SingletonServiceFactory.ServiceStatus.Stopped, factory.IsWindowsServiceRunning());
                // While the service is stopped, any channel call must throw.
                Assert.ThrowsAny<Exception>(() => factory.Channel.GetAllSettings());

                // The same factory starts and stops the service and keeps calling through its
                // Channel after each change.
                factory.StartWindowsService();
                Assert.Equal(SingletonServiceFactory.ServiceStatus.Running, factory.IsWindowsServiceRunning());
                factory.Channel.GetAllSettings();
                Assert.True(factory.Channel.GetErrorReportingStatus().Submitted >= 0);
                Assert.True(factory.Channel.GetLastUpdateCheck() <= DateTime.Now);

                factory.StopWindowsService();
                Assert.Equal(SingletonServiceFactory.ServiceStatus.Stopped, factory.IsWindowsServiceRunning());
                Assert.ThrowsAny<Exception>(() => factory.Channel.GetAllSettings());
            }
        }

        [Fact]
        public void SettingsAreKeptAcrossRestarts()
        {
            ServiceHelper.Start();
            // Call needs a result, so setters that return nothing return a dummy 0.
            ServiceHelper.Call(s => { s.SetAllSettings(new SettingsAll { ErrorReportsSubmissionEnabled = false }); return 0; });
            Assert.False(ServiceHelper.Call(s => s.GetAllSettings()).ErrorReportsSubmissionEnabled);
            // Stopping and starting means the next read comes from a fresh service process, so the
            // value must have been persisted.
            ServiceHelper.Stop();
            ServiceHelper.Start();
            Assert.False(ServiceHelper.Call(s => s.GetAllSettings()).ErrorReportsSubmissionEnabled);

            // Flips the flag the other way through the single-setting call and checks that this
            // persists too.
            ServiceHelper.Call(s => { s.SetErrorReportsSubmissionEnabled(true); return 0; });
            Assert.True(ServiceHelper.Call(s => s.IsErrorReportsSubmissionEnabled()));
            ServiceHelper.Stop();
            ServiceHelper.Start();
            Assert.True(ServiceHelper.Call(s => s.GetAllSettings()).ErrorReportsSubmissionEnabled);
            // Leaves the service stopped for the tests that follow.
            ServiceHelper.Stop();
        }
    }
}
