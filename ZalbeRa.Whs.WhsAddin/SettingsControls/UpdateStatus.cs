/*
 * Shows the online update status in one settings panel: a label with the time of the last update
 * check and any newer version, a status icon, and a "Check now" link. On Load the control queries
 * the service once and enables a five-second timer that repeats the query, but only while the
 * Windows service reports Running. Clicking the link asks the service to check now and then
 * refreshes the display. Every display change goes through UpdateUpdateCheckStatus, which logs and
 * swallows its own errors, so a failed query leaves the last shown text and icon in place.
 */
namespace ZalbeRa.Whs.WhsAddin.SettingsControls
{
    #region Imports

    using System;
    using System.Windows.Forms;
    using log4net;
    using Microsoft.HomeServer.Common.Client;
    using Microsoft.HomeServer.Controls;
    using ZalbeRa.Whs.Logging;
    using ZalbeRa.Whs.WhsAddin.Properties;

    #endregion

    public class UpdateStatus : SettingsControlBase
    {

        #region Fields (3) 

        private System.Windows.Forms.Label updateAvailableLabel;
        /// <summary>
        /// Created in InitializeComponent with the components container, so disposing that
        /// container also disposes the timer. Its 5000 ms interval means one refresh about every
        /// five seconds once Load has enabled it.
        /// </summary>
        private Timer updateAvailableCheckTimer;
        private System.Windows.Forms.LinkLabel updateAvailableCheckLinkLabel;
        private System.Windows.Forms.PictureBox statusImage;
        private System.ComponentModel.IContainer components = null;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateStatus" /> class.
        /// </summary>
        /// <param name="tab">The tab.</param>
        public UpdateStatus(ZalbeRaSettingsTab tab) : base(tab)
        {
            if (_log.IsDebugEnabled) _log.Debug("Initialization start");

            try
            {
                InitializeComponent();
                // Replaces the designer placeholder text until the first refresh. The icon keeps
                // the progress animation from the designer until then.
                updateAvailableLabel.Text = Resources.txtLoading;

                if (_log.IsDebugEnabled) _log.Debug("Initialization done");
            }
            catch (Exception exc)
            {
                _log.Fatal("Failed to initialize", exc);
                throw;
            }
        }

        #endregion Constructors 

        #region Methods (4) 

        // Protected Methods (1) 

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container holds the timer, so this step also stops the periodic refresh of a
            // control that is being removed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Private Methods (3) 

        /// <summary>
        /// Updates the update check status.
        /// </summary>
        private void UpdateUpdateCheckStatus()
        {
            try
            {
                // Both values are read before any control is touched, so a failing call changes
                // nothing on screen.
                var newerVersion = _singletonService.Channel.GetNewerVersion();
                var lastUpdateCheck = _singletonService.Channel.GetLastUpdateCheck();

                // A null newer version means no update is known, and the healthy icon is shown.
                // Otherwise the at-risk icon is shown with the version string.
                if (newerVersion != null)
                {
                    // Format argument 0 is the last check time and argument 1 the newer version.
                    // DateTime.MinValue counts as "never checked"; for example, a service that has
                    // not yet checked returns MinValue, and the never-checked text is shown
                    // instead of a date.
                    updateAvailableLabel.Text = string.Format(Resources.txtUpdateAvailableYesMsg,
                        (lastUpdateCheck == DateTime.MinValue) ? Resources.txtUpdateAvailableNeverChecked : lastUpdateCheck.ToString(),
                        newerVersion.VersionString);
                    statusImage.Image = CommonImages.StatusAtRisk24;
                }
                else
                {
                    // The empty string fills argument 1 so both resource formats receive the same
                    // two arguments.
                    updateAvailableLabel.Text = string.Format(Resources.txtUpdateAvailableNoMsg,
                        (lastUpdateCheck == DateTime.MinValue) ? Resources.txtUpdateAvailableNeverChecked : lastUpdateCheck.ToString(),
                        string.Empty);
                    statusImage.Image = CommonImages.StatusHealthy24;
                }
            }
            catch (Exception exc)
            {
                _log.Error("Failed to update update status", exc);
            }
        }

        /// <summary>
        /// Handles the Tick event of the updateAvailableCheckTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void updateAvailableCheckTimer_Tick(object sender, EventArgs e)
        {
            // Any status other than Running skips this tick without querying the channel. The
            // timer keeps running, so the display resumes updating once the service is back.
            if (_singletonService.IsWindowsServiceRunning() != ZalbeRa.Whs.Contracts.SingletonServiceFactory.ServiceStatus.Running)
            {
                return;
            }

            UpdateUpdateCheckStatus();
        }

        /// <summary>
        /// Handles the LinkClicked event of the updateAvailableCheckLinkLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs" /> instance containing the event data.</param>
        private void updateAvailableCheckLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The manual check runs before the refresh so that the refresh shows its outcome.
                // Errors from the refresh itself are already caught inside
                // UpdateUpdateCheckStatus.
                _singletonService.Channel.CheckNewerVersionNow();
                UpdateUpdateCheckStatus();
            }
            catch (Exception exc)
            {
                _log.Error("Failed to check for update manually", exc);
                // Only failures that reach this handler are shown to the user. Failures of the
                // periodic refresh are only logged.
                QMessageBox.Show(exc.Message, Resources.txtManualUpdateSearchFailed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Handles the Load event of the UpdateStatus control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void UpdateStatus_Load(object sender, EventArgs e)
        {
            // Refreshes once right away so the user does not wait for the first five-second tick.
            UpdateUpdateCheckStatus();
            updateAvailableCheckTimer.Enabled = true;
        }

        #endregion Methods 

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.updateAvailableLabel = new System.Windows.Forms.Label();
            this.updateAvailableCheckTimer = new System.Windows.Forms.Timer(this.components);
            this.updateAvailableCheckLinkLabel = new System.Windows.Forms.LinkLabel();
            this.statusImage = new System.Windows.Forms.PictureBox();
            this.lineBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusImage)).BeginInit();
            this.SuspendLayout();
            // 
            // lineBox
            // 
            this.lineBox.Controls.Add(this.statusImage);
            this.lineBox.Controls.Add(this.updateAvailableLabel);
            this.lineBox.Controls.Add(this.updateAvailableCheckLinkLabel);
            this.lineBox.Size = new System.Drawing.Size(355, 74);
            this.lineBox.Title = "Online Update";
            // 
            // updateAvailableLabel
            // 
            this.updateAvailableLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.updateAvailableLabel.Location = new System.Drawing.Point(46, 19);
            this.updateAvailableLabel.Name = "updateAvailableLabel";
            this.updateAvailableLabel.Size = new System.Drawing.Size(311, 34);
            this.updateAvailableLabel.TabIndex = 10;
            this.updateAvailableLabel.Text = "updateAvailableLabel";
            this.updateAvailableLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // updateAvailableCheckTimer
            // 
            this.updateAvailableCheckTimer.Interval = 5000;
            this.updateAvailableCheckTimer.Tick += new System.EventHandler(this.updateAvailableCheckTimer_Tick);
            // 
            // updateAvailableCheckLinkLabel
            // 
            this.updateAvailableCheckLinkLabel.Location = new System.Drawing.Point(215, 53);
            this.updateAvailableCheckLinkLabel.Name = "updateAvailableCheckLinkLabel";
            this.updateAvailableCheckLinkLabel.Size = new System.Drawing.Size(137, 14);
            this.updateAvailableCheckLinkLabel.TabIndex = 11;
            this.updateAvailableCheckLinkLabel.TabStop = true;
            this.updateAvailableCheckLinkLabel.Text = "Check now";
            this.updateAvailableCheckLinkLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.updateAvailableCheckLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.updateAvailableCheckLinkLabel_LinkClicked);
            // 
            // statusImage
            // 
            this.statusImage.Image = global::ZalbeRa.Whs.WhsAddin.Properties.Resources.imgProgressAnim;
            this.statusImage.Location = new System.Drawing.Point(16, 24);
            this.statusImage.Name = "statusImage";
            this.statusImage.Size = new System.Drawing.Size(24, 24);
            this.statusImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.statusImage.TabIndex = 12;
            this.statusImage.TabStop = false;
            // 
            // UpdateStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UpdateStatus";
            this.Size = new System.Drawing.Size(355, 74);
            this.Load += new System.EventHandler(this.UpdateStatus_Load);
            this.lineBox.ResumeLayout(false);
            this.lineBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
