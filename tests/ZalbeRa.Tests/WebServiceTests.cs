/*
 * End-to-end tests of the installed service talking to the web service run as a child process.
 * They cover update checks and their notification, the system, storage, disk and add-in
 * submissions, and how error reports are kept and sent. Notification lines are read from
 * ZalbeRa.out in the service controller's state folder, which tests empty first. Each test starts
 * WebServiceProcess with the releases it should offer and restarts the service so that it sees
 * them. Where there is an event to wait for, it polls with Wait.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Instances.Contracts;
using log4net;
using Microsoft.HomeServer.Controls.QSM;
using Microsoft.Win32;
using Xunit;
using ZalbeRa.Whs;
using ZalbeRa.Whs.ErrorReporting;
using ZalbeRa.Whs.Logging;
using ZalbeRa.Whs.Service.ErrorReporting;
using ZalbeRa.Whs.Service.Submitters;

namespace ZalbeRa.Tests
{
    /// <summary>
    /// What the service sends to the web-service stand-in, and what it does with the answers.
    /// </summary>
    public class WebServiceTests
    {
        /// <summary>
        /// The file where the service's printed output, including notification lines, is found.
        /// </summary>
        private static readonly string ServiceOutput = Path.Combine(System.ServiceProcess.ServiceController.StateFolder, "ZalbeRa.out");

        /// <summary>
        /// Stop then Start makes the service begin anew, with its startup timers, against whichever
        /// web service is running.
        /// </summary>
        private static void Restart()
        {
            ServiceHelper.Stop();
            ServiceHelper.Start();
        }

        [Fact]
        public void UpdateCheckFindsNewerReleaseShowsAndHidesNotificationAndKeepsLastCheck()
        {
            ServiceHelper.Install();
            // Emptying the output file means matches can come only from this test.
            File.WriteAllText(ServiceOutput, string.Empty);
            // Each argument pairs a release id with a version, so "18=1.1" yields ReleaseId 18 and
            // version 1.1.
            using (new WebServiceProcess("17=1.0", "18=1.1"))
            {
                Restart();
                // The timer's first check, one second after the start.
                ReleaseInfo found = WebServiceProcess.Wait(() => ServiceHelper.Call(s => s.GetNewerVersion()), "newer version");
                // The newest of the offered releases, id 18, is the one reported.
                Assert.Equal(18, found.ReleaseId);
                WaitForUpdateNotification("1.1");
            }
            // A newer release found later replaces the notification's text.
            using (new WebServiceProcess("18=1.1", "19=1.2"))
            {
                // CheckNewerVersionNow asks at once, without waiting for the timer, and returns
                // the newer release found.
                Assert.Equal("1.2", ServiceHelper.Call(s => s.CheckNewerVersionNow()).VersionString);
                WaitForUpdateNotification("1.2");
            }
            DateTime lastCheck;
            using (new WebServiceProcess("16=0.9", "17=1.0"))
            {
                // With only 0.9 and 1.0 offered, nothing newer is found: both calls give null and
                // the notification is removed.
                Assert.Null(ServiceHelper.Call(s => s.CheckNewerVersionNow()));
                Assert.Null(ServiceHelper.Call(s => s.GetNewerVersion()));
                Assert.Contains("ZalbeRaUpdateAvailable of ZalbeRa removed", File.ReadAllText(ServiceOutput));
                lastCheck = ServiceHelper.Call(s => s.GetLastUpdateCheck());
                // The successful check just made must have updated the last-check time.
                Assert.True(DateTime.Now - lastCheck < TimeSpan.FromMinutes(1));
            }
            // Without the web service the check fails, and the last successful one is kept.
            Restart();
            Assert.ThrowsAny<Exception>(() => ServiceHelper.Call(s => s.CheckNewerVersionNow()));
            // Times are compared to the second through the "s" format, so finer parts of the
            // stored time do not matter.
            Assert.Equal(lastCheck.ToString("s"), ServiceHelper.Call(s => s.GetLastUpdateCheck()).ToString("s"));
            ServiceHelper.Stop();
        }

        private static void WaitForUpdateNotification(string version)
        {
            // Polls the output file for the exact shown line for this version; the empty string
            // only marks it found.
            WebServiceProcess.Wait(() => File.ReadAllText(ServiceOutput).Contains(
                "ZalbeRaUpdateAvailable of ZalbeRa shown: [WHS_INFO] ZalbeRa Update Available: Recommended stable update " + version + " is now available") ? "" : null, "notification for " + version);
        }

        [Fact]
        public void SubmittersSendThisMachinesInformationOnTheirTimerAndOnSubmitNow()
        {
            // Add-ins are subkeys named by a braced GUID. A second subkey whose name is not a GUID
            // is also created, and the submission must still list the valid one.
            string addins = @"SOFTWARE\Microsoft\Windows Home Server\RegisteredAdditions\";
            Guid addin = Guid.NewGuid();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(addins + addin.ToString("B")))
            {
                key.SetValue("Title", "Sample Add-in");
                key.SetValue("Manufacturer", "Sample Maker");
                key.SetValue("Version", "1.2.3");
            }
            Registry.LocalMachine.CreateSubKey(addins + "NotAGuid").Close();
            try
            {
                using (WebServiceProcess web = new WebServiceProcess())
                {
                    Restart();
                    string instance = ZalbeRaRegistry.GetInstanceId().ToString();
                    // WhsVersion is expected to be the file version of qsm.exe in the Windows Home
                    // Server folder beside the tests.
                    string qsmVersion = FileVersionInfo.GetVersionInfo(Path.Combine(ServiceHelper.Folder, "Windows Home Server", "qsm.exe")).FileVersion;
                    // WaitFor returns the whole output so far, so the checks that follow can match
                    // any earlier line as well.
                    string output = web.WaitFor("UpdateSystemInfo: InstanceId=" + instance);
                    Assert.Contains("WhsDomain=" + Environment.UserDomainName + ", WhsVersion=" + qsmVersion, output);
                    // WMI's hexadecimal locale id, read as a number.
                    Assert.Contains("Locale=" + CultureInfo.CurrentCulture.LCID + ", OsVersion=" + Environment.OSVersion.Version + ",", output);
                    output = web.WaitFor("UpdateStorageInfo: InstanceId=" + instance);
                    Assert.Contains("StorageSize=" + QSMMgr.GetStorageSize(), output);
                    // Only the first disk is checked, expected with WhsDiskInfoId 0.
                    Assert.Contains("UpdateDisks: " + instance + "; [WhsDiskInfoId=0, DiskId=" + QSMMgr.GetDisks()[0].ID, web.WaitFor("UpdateDisks"));
                    output = web.WaitFor("UpdateInstalledAddins: " + instance);
                    Assert.Contains("ProductCode=" + addin + ", Author=Sample Maker, Title=Sample Add-in, Version=1.2.3", output);
                    ServiceHelper.Stop();

                    // With the service stopped, SubmitNow runs the submitter inside the test
                    // process, whose LastInfo and LastSubmit are then checked.
                    AddinsSubmitter.Instance.SubmitNow();
                    Assert.Contains(addin, AddinsSubmitter.Instance.LastInfo.Select(a => a.ProductCode));
                    Assert.True(DateTime.Now - AddinsSubmitter.Instance.LastSubmit < TimeSpan.FromMinutes(1));
                }
            }
            finally
            {
                // Removes the whole RegisteredAdditions key, with both entries, even when the test
                // fails.
                Registry.LocalMachine.DeleteSubKeyTree(addins);
            }
        }

        [Fact]
        public void ErrorReportsAreKeptAcrossAStopAndSentOnlyWhileEnabled()
        {
            ServiceHelper.Start();
            ServiceHelper.Call(s => { s.SetErrorReportsSubmissionEnabled(false); return 0; });
            // With submission disabled and no web service running, the failing update check leaves
            // an unsubmitted report.
            Assert.ThrowsAny<Exception>(() => ServiceHelper.Call(s => s.CheckNewerVersionNow()));
            var before = ServiceHelper.Call(s => s.GetErrorReportingStatus());
            Assert.True(before.Unsubmitted > 0);
            // The report waits in the service's memory; the service's process saves it when it ends.
            File.WriteAllText(ServiceOutput, string.Empty);
            ServiceHelper.Stop();
            Assert.Contains(Directory.GetFiles(ErrorReportingSingleton.ReportsFolder), f => File.ReadAllText(f).Contains("Failed to check for update manually"));
            // The service's shutdown must not have printed an assertion.
            Assert.DoesNotContain("Assertion", File.ReadAllText(ServiceOutput));

            using (WebServiceProcess web = new WebServiceProcess("17=1.0"))
            {
                ServiceHelper.Start();
                // A fixed wait is used because, while submission is disabled, no event is expected
                // to poll for.
                System.Threading.Thread.Sleep(4000);
                Assert.DoesNotContain("SubmitErrorReport", web.Output);

                ServiceHelper.Call(s => { s.SetErrorReportsSubmissionEnabled(true); return 0; });
                web.WaitFor("Message=Failed to check for update manually");
                var after = WebServiceProcess.Wait(() =>
                {
                    var status = ServiceHelper.Call(s => s.GetErrorReportingStatus());
                    // The cast to object lets the conditional with null meet Wait's class
                    // constraint; polling continues until a pass has ended with nothing
                    // unsubmitted.
                    return !status.IsSubmitting && status.Unsubmitted == 0 ? (object)status : null;
                }, "finished pass");
                var done = (ZalbeRa.Whs.Contracts.ErrorReportingStatus)after;
                // At least everything counted before the stop must now be submitted, and Progress
                // reads complete.
                Assert.True(done.Submitted >= before.Submitted + before.Unsubmitted);
                Assert.Equal(1f, done.Progress);
            }
            ServiceHelper.Stop();
        }

        [Fact]
        public void EveryReportSentIsCountedAlsoInPassesOfOne()
        {
            // With the service stopped, the reporting below runs in the test process against the
            // web service started here.
            ServiceHelper.Stop();
            LogFactory.Configure("Tests");
            ILog log = LogManager.GetLogger(typeof(WebServiceTests));
            ErrorReportingStats stats = ErrorReportingStats.Instance;
            ServiceErrorReporting reporting = ServiceErrorReporting.Instance;
            using (WebServiceProcess web = new WebServiceProcess())
            {
                try
                {
                    // Pass 0 logs nothing and only empties what was already pending, so counts are
                    // checked from pass 1 onward. Passes 1 and 2 each log one fresh error and must
                    // add exactly one submission, both in the stats and in ServiceErrorReporting.
                    for (int pass = 0; pass <= 2; ++pass)
                    {
                        int before = stats.SubmittedErrors;
                        int reportingBefore = reporting.SubmittedErrors;
                        string message = "pass " + pass + " " + Guid.NewGuid();
                        if (pass > 0)
                            log.Error(message);
                        ErrorReportingSingleton.Instance.StartSubmittingErrors();
                        if (pass > 0)
                            web.WaitFor(message);
                        // Waits for the pass to end with nothing left unsubmitted before stopping
                        // it.
                        WebServiceProcess.Wait(() => !stats.IsSubmitting && stats.UnsubmittedErrors == 0 ? "" : null, "finished pass");
                        // Stopping after each pass makes the next pass start submission anew.
                        ErrorReportingSingleton.Instance.StopSubmittingErrors(true);
                        if (pass > 0)
                        {
                            Assert.Equal(before + 1, stats.SubmittedErrors);
                            Assert.Equal(reportingBefore + 1, reporting.SubmittedErrors);
                            Assert.Equal(1f, stats.SubmittingProgress);
                        }
                    }
                }
                finally
                {
                    // Submission is stopped even when an assertion fails, so it is not left
                    // running for later tests.
                    ErrorReportingSingleton.Instance.StopSubmittingErrors(true);
                }
            }
        }
    }
}
