/*
 * Shows whether error reports are being submitted and lets the user switch error reporting on or
 * off in the tab's settings. On load and after each settings commit, UpdateSubmittingAllowed asks
 * the singleton service whether submission is enabled. If it is, the status is refreshed and the
 * update timer is started. If it is not, a critical icon and the report counts are shown and the
 * timer is stopped. Timer ticks refresh the status only while the Windows service is running.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using Microsoft.HomeServer.Common.Client;
using Microsoft.HomeServer.Controls;
using ZalbeRa.Whs.Contracts;

namespace ZalbeRa.Whs.WhsAddin.SettingsControls
{
    public partial class ErrorReporting : ZalbeRa.Whs.WhsAddin.SettingsControls.SettingsControlBase
    {
        public ErrorReporting(ZalbeRaSettingsTab tab)
            : base(tab)
        {
            if (_log.IsDebugEnabled) _log.Debug("Initialization start");

            try
            {
                InitializeComponent();

                statusLabel.Text = ZalbeRa.Whs.WhsAddin.Properties.Resources.txtLoading;
                // Every committed settings change re-runs UpdateSubmittingAllowed, so the timer
                // and status follow the service's current setting.
                _tab.OnSettingsCommitted += OnSettingsCommitted;

                if (_log.IsDebugEnabled) _log.Debug("Initialization done");
            }
            catch (Exception e)
            {
                _log.Fatal("Failed to initialize", e);

                // Rethrows after logging so the failure still reaches whoever constructs the
                // control.
                throw;
            }
        }

        // ========

        private void OnSettingsCommitted(ZalbeRaSettingsTab.SettingsCache cache)
        {
            UpdateSubmittingAllowed();
        }

        // ========

        private void ErrorReporting_Load(object sender, EventArgs e)
        {
            if (_log.IsDebugEnabled) _log.Debug("Loading start");

            try
            {
                // Setting Checked raises CheckedChanged, but the new value equals the stored
                // setting, so that handler does nothing at load.
                allowSubmitting.Checked = _tab.Settings.EnableErrorReporting;

                // ---- initial service updates
                UpdateSubmittingAllowed();

                if (_log.IsDebugEnabled) _log.Debug("Loading done");
            }
            catch (Exception ex)
            {
                _log.Fatal("Loading failed", ex);

                throw;
            }
        }

        // ========

        private void UpdateSubmittingAllowed()
        {
            if (_singletonService.Channel.IsErrorReportsSubmissionEnabled())
            {
                UpdateErrorReportingStatus();
                updateTimer.Enabled = true;
            }
            else
            {
                statusImage.Image = CommonImages.StatusCritical24;
                updateTimer.Enabled = false;

                // Counts are still fetched when submission is disabled, so the label can show how
                // many reports are waiting or already sent.
                ErrorReportingStatus status = _singletonService.Channel.GetErrorReportingStatus();

                statusLabel.Text = String.Format(ZalbeRa.Whs.WhsAddin.Properties.Resources.txtErrorReportingStatusDisabled, status.Unsubmitted, status.Submitted, status.Progress);
            }
        }

        // ========

        private void UpdateErrorReportingStatus()
        {
            try
            {
                ErrorReportingStatus status = _singletonService.Channel.GetErrorReportingStatus();

                // While a submission runs, the animated image is shown with the Idle text.
                // Unsubmitted, Submitted and Progress are the format arguments.
                if (status.IsSubmitting)
                {
                    statusImage.Image = ZalbeRa.Whs.WhsAddin.Properties.Resources.imgProgressAnim;
                    statusLabel.Text = String.Format(ZalbeRa.Whs.WhsAddin.Properties.Resources.txtErrorReportingStatusIdle, status.Unsubmitted, status.Submitted, status.Progress);
                }
                else
                {
                    // With Unsubmitted 3 and nothing submitting, the at-risk icon and the
                    // unsubmitted text are shown. With 0, the healthy icon and the Idle text are
                    // shown.
                    if (status.Unsubmitted > 0)
                    {
                        statusImage.Image = CommonImages.StatusAtRisk24;
                        statusLabel.Text = String.Format(ZalbeRa.Whs.WhsAddin.Properties.Resources.txtErrorReportingStatusUnsubmitted, status.Unsubmitted, status.Submitted, status.Progress);
                    }
                    else
                    {
                        statusImage.Image = CommonImages.StatusHealthy24;
                        statusLabel.Text = String.Format(ZalbeRa.Whs.WhsAddin.Properties.Resources.txtErrorReportingStatusIdle, status.Unsubmitted, status.Submitted, status.Progress);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, so a failed call on a timer tick leaves the previous
                // image and text on screen.
                _log.Error("Failed to update error reporting status", e);
            }
            finally
            {
                ResumeLayout();
            }
        }

        // ========

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // The service is not queried when the Windows service isn't running, and the last
            // status stays visible.
            if ((_singletonService.IsWindowsServiceRunning() == SingletonServiceFactory.ServiceStatus.Running))
                UpdateErrorReportingStatus();
        }

        // ========

        private void allowSubmitting_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Comparing with the stored setting ignores changes that already match it, such as
                // the one made at load and the reset to false below.
                if (allowSubmitting.Checked != _tab.Settings.EnableErrorReporting)
                {
                    // Turning reporting off never asks. Turning it on needs a Yes in the
                    // confirmation box, and a No unchecks the box again.
                    if ((allowSubmitting.Checked == false) || QMessageBox.Show(ZalbeRa.Whs.WhsAddin.Properties.Resources.txtErrorReportingActivateMBText, ZalbeRa.Whs.WhsAddin.Properties.Resources.txtErrorReportingActivateMBTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        _tab.Settings.EnableErrorReporting = allowSubmitting.Checked;

                        // Only the tab's settings object is changed and applying is enabled.
                        // Nothing is sent to the service here.
                        _tab.Services.EnableSettingsApply();
                    }
                    else
                        allowSubmitting.Checked = false;
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failed to change allowance for error reporting", ex);

                // The error is shown to the user instead of rethrown, so the control stays usable.
                QMessageBox.Show(ex.Message, ZalbeRa.Whs.WhsAddin.Properties.Resources.txtErrorReportingChangeFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
