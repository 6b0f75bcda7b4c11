/*
 * Settings panel showing a resource-loaded description of the Telerik controls, with a link that
 * opens their homepage through the tab's services. A failure in InitializeComponent is logged as
 * fatal and then rethrown.
 */
using System;
using System.Windows.Forms;

namespace ZalbeRa.Whs.WhsAddin.SettingsControls
{
    public partial class AboutTelerik : SettingsControlBase
    {
        public AboutTelerik (ZalbeRaSettingsTab tab) : base(tab)
        {
            if (_log.IsDebugEnabled) _log.Debug("Initialization start");

            try
            {
                InitializeComponent();

                if (_log.IsDebugEnabled) _log.Debug("Initialization done");
            }
            catch (Exception ex)
            {
                _log.Fatal("Failed to initialize", ex);
                // A bare throw keeps the original stack trace, and the constructor still fails, so
                // no partly built panel reaches the caller.
                throw;
            }
        }

        #region Event Handlers

        private void telerikLink_LinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
        {
            _tab.Services.OpenUrl(ZalbeRa.Whs.Properties.Constants.TelerikHomepageUrl);
        }

        #endregion
    }
}
