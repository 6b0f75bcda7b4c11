/*
 * Tests shared library code inside the test process. It covers the instance id kept in the
 * registry, settings saved by ApplicationFolderSettingsProvider and read back, errors logged
 * through the configured logging reaching the unsubmitted error count, and the console trace a
 * notification prints as it is shown, updated and hidden.
 */
using System;
using System.Configuration;
using System.IO;
using log4net;
using Microsoft.HomeServer.SDK.Interop.v1;
using Microsoft.Win32;
using Xunit;
using ZalbeRa.Whs;
using ZalbeRa.Whs.ErrorReporting;
using ZalbeRa.Whs.Logging;
using ZalbeRa.Whs.Properties;

namespace ZalbeRa.Tests
{
    public class SharedTests
    {
        [Fact]
        public void InstanceIdIsKeptInTheRegistry()
        {
            Guid id = ZalbeRaRegistry.GetInstanceId();
            Assert.NotEqual(Guid.Empty, id);
            // A second read returns the same id, so the first call creates it and later calls read
            // it back.
            Assert.Equal(id, ZalbeRaRegistry.GetInstanceId());
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZalbeRa"))
            {
                // The id is kept as a string value named InstanceId under SOFTWARE\ZalbeRa.
                Assert.Equal(id, new Guid((string)key.GetValue("InstanceId")));
            }
        }

        /// <summary>
        /// Its properties are stored by ApplicationFolderSettingsProvider. Counter defaults to 7;
        /// LastCheck has no default, so it reads DateTime.MinValue.
        /// </summary>
        public class SampleSettings : ApplicationSettingsBase
        {
            [UserScopedSetting, DefaultSettingValue("7"), SettingsProvider(typeof(ApplicationFolderSettingsProvider))]
            public int Counter
            {
                get { return (int)this["Counter"]; }
                set { this["Counter"] = value; }
            }

            [UserScopedSetting, SettingsProvider(typeof(ApplicationFolderSettingsProvider))]
            public DateTime LastCheck
            {
                get { return (DateTime)this["LastCheck"]; }
                set { this["LastCheck"] = value; }
            }
        }

        [Fact]
        public void SavedSettingIsReadByAFreshInstanceAndUnsavedOneReadsItsDefault()
        {
            // Deleting the settings file, named after the class's full name in the test folder,
            // brings both defaults back.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(SampleSettings).FullName + ".settings.xml"));
            Assert.Equal(7, new SampleSettings().Counter);
            Assert.Equal(DateTime.MinValue, new SampleSettings().LastCheck);

            DateTime time = new DateTime(2026, 12, 13, 17, 30, 15);
            SampleSettings saving = new SampleSettings { Counter = 42, LastCheck = time };
            // Save writes both values; a new instance must then read 42 and the exact time back
            // from the file.
            saving.Save();

            SampleSettings fresh = new SampleSettings();
            Assert.Equal(42, fresh.Counter);
            Assert.Equal(time, fresh.LastCheck);
        }

        [Fact]
        public void ErrorIsCountedOnceWithinTheFilterInterval()
        {
            // After this configuration, logged errors are fed to the error-reporting count checked
            // below.
            LogFactory.Configure("Tests");
            ILog log = LogManager.GetLogger(typeof(SharedTests));
            string message = "test failure " + Guid.NewGuid();
            // Counts are checked relative to before, since earlier tests may have left unsubmitted
            // errors.
            int before = ErrorReportingSingleton.Instance.GetUnsubmittedErrorCount();

            // A warning adds nothing, and the first error adds one. Repeating the same message
            // within the filter interval is not counted, while a different message is.
            log.Warn(message);
            Assert.Equal(before, ErrorReportingSingleton.Instance.GetUnsubmittedErrorCount());
            log.Error(message);
            Assert.Equal(before + 1, ErrorReportingSingleton.Instance.GetUnsubmittedErrorCount());
            log.Error(message);
            Assert.Equal(before + 1, ErrorReportingSingleton.Instance.GetUnsubmittedErrorCount());
            log.Error(message + " again");
            Assert.Equal(before + 2, ErrorReportingSingleton.Instance.GetUnsubmittedErrorCount());
        }

        [Fact]
        public void NotificationIsShownUpdatedAndHidden()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Console output is captured and restored in finally, even when an assertion fails.
            Console.SetOut(output);
            try
            {
                WhsNotification n = new WhsNotification("test-notification") { Severity = WHS_Notification_Severity.WHS_INFO, Title = "Title 1", Description = "Text" };
                n.ShowNotification();
                Assert.True(n.IsShown);
                n.Title = "Title 2";
                n.UpdateNotification();
                n.HideNotification();
                // A second Hide on a hidden notification must print nothing, since exactly three
                // lines are expected.
                n.HideNotification();
                Assert.False(n.IsShown);
            }
            finally
            {
                Console.SetOut(console);
            }
            // Show, update and the first hide each print one line; Trim drops the final line break
            // before the split.
            string[] lines = output.ToString().Trim().Split('\n');
            Assert.Equal(3, lines.Length);
            Assert.Contains("test-notification of ZalbeRa shown: [WHS_INFO] Title 1: Text", lines[0]);
            Assert.Contains("shown: [WHS_INFO] Title 2: Text", lines[1]);
            Assert.Contains("test-notification of ZalbeRa removed", lines[2]);
        }
    }
}
