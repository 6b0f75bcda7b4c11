/*
 * Drives the settings tab the way the console would. Each test first puts the service in a known
 * state through ServiceHelper, then opens ZalbeRaSettingsTab in a visible form with a recording
 * IConsoleServices, and pumps Windows Forms messages until the add-in state manager leaves
 * Undefined. It then reaches the tab's pages by reflection and checks their labels, links and the
 * state. Open resets the per-process state manager before each tab, so each tab starts from
 * Undefined with no handlers left by an earlier one. Pump, Answer and Click stand in for the
 * message loop, a user answering a QMessageBox and a click on a link. The last test checks
 * WizardPageHost on its own, with a recording panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.HomeServer.Controls;
using Microsoft.HomeServer.Extensibility;
using Xunit;
using ZalbeRa.Whs;
using ZalbeRa.Whs.Properties;
using ZalbeRa.Whs.WhsAddin;
using ZalbeRa.Whs.WhsAddin.Controls;
using ZalbeRa.Whs.WhsAddin.SettingsControls;

namespace ZalbeRa.Tests
{
    /// <summary>
    /// The settings tab as the console shows it: in a window, with the console's services.
    /// </summary>
    public class AddinTests
    {
        /// <summary>
        /// Records what the tab asks of the console. xUnit builds a new AddinTests for each test,
        /// so Urls and ApplyEnabled start empty and false in each test.
        /// </summary>
        private class ConsoleServices : IConsoleServices
        {
            public readonly List<string> Urls = new List<string>();
            public bool ApplyEnabled;

            public void OpenUrl(string url) { Urls.Add(url); }
            public void EnableSettingsApply() { ApplyEnabled = true; }
        }

        private readonly ConsoleServices _services = new ConsoleServices();

        /// <summary>Opens the tab in a fresh window, as a newly started console does.</summary>
        private ZalbeRaSettingsTab Open()
        {
            // The state manager is per process; a new console process starts it Undefined.
            AddinStateManager manager = AddinStateManager.Instance;
            typeof(AddinStateManager).GetProperty("State").SetValue(manager, AddinState.Undefined, null);
            // Clearing both event fields drops the handlers that tabs opened earlier in this
            // process subscribed, so only the new tab reacts to state changes.
            foreach (string e in new[] { "OnStateChanging", "OnStateChanged" })
                typeof(AddinStateManager).GetField(e, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, null);

            // With this context current, work the tab posts back through it is queued on this
            // thread's message loop and runs during Pump's DoEvents calls.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            ZalbeRaSettingsTab tab = new ZalbeRaSettingsTab(390, 410, _services);
            Form window = new Form();
            window.Controls.Add(tab.TabControl);
            window.Show();
            // The tab itself decides the first state; waiting here means every test starts with
            // the tab past Undefined.
            Pump(() => manager.State != AddinState.Undefined);
            return tab;
        }

        private static void Close(ZalbeRaSettingsTab tab)
        {
            // FindForm gives the window made by Open, and disposing it disposes the tab's controls
            // with it.
            tab.FindForm().Dispose();
        }

        private static void Pump(Func<bool> until)
        {
            // The bound is 60 seconds. The condition is checked before any pumping, so a condition
            // that already holds returns at once; otherwise messages are handled every 20 ms.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!until())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Shows the tab holding the page (as a click on it does) and returns the page.</summary>
        private static T Page<T>(ZalbeRaSettingsTab tab) where T : Control
        {
            // Looks through the tab's private FlowLayoutPanel fields for one holding a T, then
            // selects the TabItem in the field named by convention. For example, a field flowAbout
            // leads to the field tabAbout1. If no panel holds a T, the result is null, which the
            // first test relies on after Close.
            foreach (FieldInfo f in typeof(ZalbeRaSettingsTab).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(FlowLayoutPanel)))
            {
                FlowLayoutPanel panel = (FlowLayoutPanel)f.GetValue(tab);
                T page = panel.Controls.OfType<T>().FirstOrDefault();
                if (page != null)
                {
                    ((Telerik.WinControls.UI.TabItem)typeof(ZalbeRaSettingsTab).GetField(f.Name.Replace("flow", "tab") + "1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tab)).Select();
                    // Lets the selection and layout run before the caller uses the page.
                    Application.DoEvents();
                    return page;
                }
            }
            return null;
        }

        private static TControl Find<TControl>(Control page, string name) where TControl : Control
        {
            // Searches every descendant of the page, and throws unless exactly one control has
            // this name.
            return (TControl)page.Controls.Find(name, true).Single();
        }

        private static void Click(LinkLabel link)
        {
            // Calling the protected OnLinkClicked with the first link raises LinkClicked as a
            // mouse click would, without needing real input.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        /// <summary>Answers the next message box with the given button.</summary>
        private static void Answer(DialogResult result)
        {
            // The box is modal, so the call showing it blocks. Answer must therefore run before
            // that call, and the ticks, every 200 ms, are handled by the box's own message loop.
            // The timer disposes itself once a box is found.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                QMessageBox box = Application.OpenForms.OfType<QMessageBox>().FirstOrDefault();
                if (box != null)
                {
                    timer.Dispose();
                    // Single requires the box to have exactly one button carrying this
                    // DialogResult.
                    box.Controls.OfType<Button>().Single(b => b.DialogResult == result).PerformClick();
                }
            };
            timer.Start();
        }

        [Fact]
        public void TabOpensReadyWithItsPagesWhileTheServiceRuns()
        {
            ServiceHelper.Start();
            ZalbeRaSettingsTab tab = Open();
            Assert.Equal(AddinState.Ready, AddinStateManager.Instance.State);
            Assert.Equal("ZalbeRa", tab.TabText);
            Assert.NotNull(tab.TabImage);
            Assert.NotNull(Page<Ready>(tab));
            Assert.NotNull(Page<ErrorReporting>(tab));
            Assert.NotNull(Page<UpdateStatus>(tab));
            Assert.NotNull(Page<AboutTelerik>(tab));
            Assert.NotNull(Page<About>(tab));
            Close(tab);
            // A closed tab takes no part in later state changes.
            AddinStateManager.Instance.SetState(AddinState.WindowsServiceNotRunning);
            Assert.Null(Page<ServiceNotRunning>(tab));
        }

        [Fact]
        public void NotRunningPageStartsTheServiceOrSaysItIsNotInstalled()
        {
            // Nothing in this part starts the service, so reaching Ready within Pump's limit shows
            // that the ServiceNotRunning page started it.
            ServiceHelper.Install();
            ServiceHelper.Stop();
            ZalbeRaSettingsTab tab = Open();
            Assert.Equal(AddinState.WindowsServiceNotRunning, AddinStateManager.Instance.State);
            Assert.NotNull(Page<ServiceNotRunning>(tab));
            Pump(() => AddinStateManager.Instance.State == AddinState.Ready);
            Assert.NotNull(Page<Ready>(tab));
            Close(tab);

            ServiceHelper.Stop();
            // Deleting the key removes the ImagePath that ServiceController looks up, so the
            // service reads as not installed.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Services\ZalbeRa");
            tab = Open();
            Label status = Find<Label>(Page<ServiceNotRunning>(tab), "serviceStatusLabel");
            Pump(() => status.Text == "The ZalbeRa service is not installed.");
            Assert.False(Find<LinkLabel>(Page<ServiceNotRunning>(tab), "startServiceLink").Visible);
            Assert.Equal(AddinState.WindowsServiceNotRunning, AddinStateManager.Instance.State);
            Close(tab);
            // Reinstalls the service removed above.
            ServiceHelper.Install();
        }

        [Fact]
        public void ErrorReportingCheckboxAsksWhenEnablingAndCommitsToTheService()
        {
            ServiceHelper.Start();
            // The service starts out enabled, so the checkbox must open checked.
            ServiceHelper.Call(s => { s.SetErrorReportsSubmissionEnabled(true); return 0; });
            ZalbeRaSettingsTab tab = Open();
            ErrorReporting page = Page<ErrorReporting>(tab);
            CheckBox allow = Find<CheckBox>(page, "allowSubmitting");
            Label status = Find<Label>(page, "statusLabel");
            Assert.True(allow.Checked);
            Assert.StartsWith("Error reporting is enabled", status.Text);

            // Unchecking asks nothing and only enables Apply in the console; the service's value
            // is checked only after Commit.
            allow.Checked = false;
            Assert.True(_services.ApplyEnabled);
            tab.Commit();
            Assert.False(ServiceHelper.Call(s => s.IsErrorReportsSubmissionEnabled()));
            Assert.StartsWith("Error reporting is disabled", status.Text);

            // Answering No keeps the box unchecked even though the setter was called, because the
            // question is shown while Checked is being set.
            Answer(DialogResult.No);
            allow.Checked = true;
            Assert.False(allow.Checked);

            Answer(DialogResult.Yes);
            allow.Checked = true;
            Assert.True(allow.Checked);
            tab.Commit();
            Assert.True(ServiceHelper.Call(s => s.IsErrorReportsSubmissionEnabled()));
            Assert.StartsWith("Error reporting is enabled", status.Text);
            Close(tab);
        }

        [Fact]
        public void CheckNowShowsTheNewerReleaseOfTheWebService()
        {
            ServiceHelper.Start();
            // The web service answers with the highest release id, here 18, whose version string
            // is 1.1.
            using (new WebServiceProcess("17=1.0", "18=1.1"))
            {
                ZalbeRaSettingsTab tab = Open();
                UpdateStatus page = Page<UpdateStatus>(tab);
                Click(Find<LinkLabel>(page, "updateAvailableCheckLinkLabel"));
                Assert.Contains("Version 1.1 is available", Find<Label>(page, "updateAvailableLabel").Text);
                Close(tab);
            }
        }

        [Fact]
        public void AboutPagesShowVersionAndInstanceIdAndOpenTheirLinks()
        {
            ServiceHelper.Start();
            ZalbeRaSettingsTab tab = Open();
            About about = Page<About>(tab);
            Assert.Contains("CTP1 r9", Find<Label>(about, "aboutVersionTextLabel").Text);
            Assert.Equal(ZalbeRaRegistry.GetInstanceId().ToString(), Find<TextBox>(about, "instanceId").Text);
            Click(Find<LinkLabel>(about, "homepageLink"));
            Click(Find<LinkLabel>(about, "showLicenseLink"));
            Click(Find<LinkLabel>(Page<AboutTelerik>(tab), "telerikLink"));
            // OpenUrl appends, so the list must follow the order of the three clicks.
            Assert.Equal(new[] { Constants.HomepageUrl, Constants.LicenseUrl, Constants.TelerikHomepageUrl }, _services.Urls);
            Close(tab);
        }

        /// <summary>
        /// Records each SetWizardPage call with its beforeInit flag and whether ParentWizard was
        /// already set, plus StartRealWork.
        /// </summary>
        private class RecordingPanel : WizardPageClientBase
        {
            public readonly List<string> Calls = new List<string>();

            public override void SetWizardPage(WizardPage page, bool beforeInit)
            {
                base.SetWizardPage(page, beforeInit);
                Calls.Add("SetWizardPage " + beforeInit + (ParentWizard != null ? " with wizard" : ""));
            }

            public override void StartRealWork()
            {
                Calls.Add("StartRealWork");
            }
        }

        [Fact]
        public void WizardPageHostPutsItsPanelIntoThePageAndPassesTheWorkOn()
        {
            Wizard wizard = new Wizard();
            WizardPageHost<RecordingPanel> host = new WizardPageHost<RecordingPanel>(wizard, null, null);
            RecordingPanel panel = Assert.IsType<RecordingPanel>(host.ContentsControl);
            Assert.Same(wizard, host.ParentWizard);
            Assert.Same(wizard, panel.ParentWizard);
            Assert.Equal(string.Empty, host.TitleText);
            Assert.Contains(panel, host.Controls.Cast<Control>());
            host.StartRealWork();
            // The host must call SetWizardPage twice, first before init with no wizard, then after
            // init with the wizard set, and must pass StartRealWork on to the panel.
            Assert.Equal(new[] { "SetWizardPage True", "SetWizardPage False with wizard", "StartRealWork" }, panel.Calls);

            // The host also builds a panel of a type of the library's own.
            Assert.IsType<WizardPageClientBannerTop>(new WizardPageHost<WizardPageClientBannerTop>(wizard, null, null).ContentsControl);
        }
    }
}
