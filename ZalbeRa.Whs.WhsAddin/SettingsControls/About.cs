/*
 * Settings page that shows the formatted version text and the instance ID read from the registry
 * helper. Its two link handlers open fixed URLs through the owning tab's services.
 */
namespace ZalbeRa.Whs.WhsAddin.SettingsControls {
    using System;
    using System.Windows.Forms;
    using log4net;
    using Microsoft.HomeServer.Controls;
    using ZalbeRa.Whs.WhsAddin.Properties;
    using ZalbeRa.Whs.Properties;
    using Resources = ZalbeRa.Whs.WhsAddin.Properties.Resources;

    public partial class About : SettingsControlBase {
        public About(ZalbeRaSettingsTab tab) : base(tab) {
            if (_log.IsDebugEnabled)
                _log.Debug("Initialization start");

            try {
                // Controls must exist before the two Text assignments below; any failure here or
                // in the registry read is logged as fatal and rethrown, so the page is not built.
                this.InitializeComponent();

                // init "About" section
                this.aboutVersionTextLabel.Text = string.Format(Resources.txtAboutVersionText, "CTP1 r9");
                // Fetched through ZalbeRaRegistry each time this page is built.
                this.instanceId.Text = ZalbeRaRegistry.GetInstanceId().ToString();

                if (_log.IsDebugEnabled)
                    _log.Debug("Initialization done");
            } catch(Exception e) {
                _log.Fatal("Failed to initialize", e);
                throw;
            }
        }

        private void homepageLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // _tab is the tab passed to the base constructor; both links rely on its Services to
            // open the address.
            this._tab.Services.OpenUrl(Constants.HomepageUrl);
        }

        private void showLicenseLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            this._tab.Services.OpenUrl(Constants.LicenseUrl);
        }
    }
}
