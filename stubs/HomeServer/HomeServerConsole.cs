// Stand-in for the home server's console: loads the add-in's settings tab as the console does
// (the ISettingsTab of ZalbeRa.Whs.WhsAddin.dll, created with width, height and the console's
// services), shows its TabControl with TabText and TabImage, and OK, Apply and Cancel.
// EnableSettingsApply enables Apply; Apply and OK call Commit; OpenUrl prints the address.
//   mono build/HomeServer.exe            the settings tab
//   mono build/HomeServer.exe --wizard   a WizardPageHost<WizardPageClientBannerTop> in a Wizard
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.HomeServer.Controls;
using Microsoft.HomeServer.Extensibility;

namespace Microsoft.HomeServer.ConsoleHost
{
    public class HomeServerConsole : Form, IConsoleServices
    {
        private readonly Button _apply = new Button { Text = "Apply", Enabled = false };

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Assembly addin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZalbeRa.Whs.WhsAddin.dll"));
            if (args.Contains("--wizard"))
            {
                Wizard wizard = new Wizard();
                Type host = addin.GetType("ZalbeRa.Whs.WhsAddin.Controls.WizardPageHost`1", true)
                    .MakeGenericType(addin.GetType("ZalbeRa.Whs.WhsAddin.Controls.WizardPageClientBannerTop", true));
                wizard.ShowPage((WizardPage)Activator.CreateInstance(host, wizard, null, null));
                Application.Run(wizard);
                return;
            }
            HomeServerConsole console = new HomeServerConsole();
            Type tabType = addin.GetTypes().First(t => typeof(ISettingsTab).IsAssignableFrom(t) && !t.IsAbstract);
            console.Show((ISettingsTab)Activator.CreateInstance(tabType, 390, 410, console));
            Application.Run(console);
        }

        private void Show(ISettingsTab tab)
        {
            Text = "Windows Home Server Settings";
            ClientSize = new Size(420, 500);
            TabControl tabs = new TabControl { Dock = DockStyle.Fill, ImageList = new ImageList() };
            tabs.ImageList.Images.Add(tab.TabImage);
            TabPage page = new TabPage(tab.TabText) { ImageIndex = 0 };
            page.Controls.Add(tab.TabControl);
            tabs.TabPages.Add(page);

            Button ok = new Button { Text = "OK" };
            Button cancel = new Button { Text = "Cancel" };
            ok.Click += (s, e) => { if (tab.Commit()) Close(); };
            cancel.Click += (s, e) => Close();
            _apply.Click += (s, e) => { if (tab.Commit()) _apply.Enabled = false; };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.AddRange(new Control[] { _apply, cancel, ok });
            Controls.Add(tabs);
            Controls.Add(buttons);
        }

        public void OpenUrl(string url)
        {
            Console.WriteLine("[console] OpenUrl " + url);
        }

        public void EnableSettingsApply()
        {
            _apply.Enabled = true;
        }
    }
}
