/*
 * Settings page shown while the background service is not running, which tries to start it as soon
 * as it loads. StartWindowsService switches the page to a progress display and hands the work to a
 * BackgroundWorker. DoWork queries the service status and starts it only when stopped.
 * RunWorkerCompleted queries the status again: if running, it sets the add-in state to Ready
 * through AddinStateManager. Otherwise it shows the not-installed or stopped message, and for
 * stopped it shows the Start Service link, which repeats the same path.
 */
namespace ZalbeRa.Whs.WhsAddin.SettingsControls {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using log4net;
    using log4net.Core;
    using Microsoft.HomeServer.Controls;
    using ZalbeRa.Whs.Contracts;
    using ZalbeRa.Whs.WhsAddin;
    using ZalbeRa.Whs.WhsAddin.Properties;

    public class ServiceNotRunning : SettingsControlBase {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        public ServiceNotRunning(ZalbeRaSettingsTab tab) : base(tab) {
            if(_log.IsDebugEnabled)
                _log.Debug("Initialization start");

            try {
                // Same pattern as the other settings pages: a failure while building controls is
                // logged as fatal and rethrown.
                this.InitializeComponent();

                if(_log.IsDebugEnabled)
                    _log.Debug("Initialization done");
            } catch(Exception e) {
                _log.Fatal("Failed to initialize", e);
                throw;
            }
        }

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing) {
            if(disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.statusImage = new System.Windows.Forms.PictureBox();
            this.serviceStatusLabel = new System.Windows.Forms.Label();
            this.startServiceLink = new System.Windows.Forms.LinkLabel();
            this.startServiceBgWorker = new System.ComponentModel.BackgroundWorker();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            this.lineBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusImage)).BeginInit();
            this.SuspendLayout();
            // 
            // lineBox
            // 
            this.lineBox.Controls.Add(this.statusImage);
            this.lineBox.Controls.Add(label7);
            this.lineBox.Controls.Add(this.serviceStatusLabel);
            this.lineBox.Controls.Add(this.startServiceLink);
            this.lineBox.Title = "Facebook";
            // 
            // label7
            // 
            label7.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label7.Location = new System.Drawing.Point(61, 38);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(279, 22);
            label7.TabIndex = 7;
            label7.Text = "Service not running!";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusImage
            // 
            this.statusImage.Image = global::ZalbeRa.Whs.WhsAddin.Properties.Resources.imgError;
            this.statusImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.statusImage.InitialImage = null;
            this.statusImage.Location = new System.Drawing.Point(7, 25);
            this.statusImage.Name = "statusImage";
            this.statusImage.Size = new System.Drawing.Size(48, 48);
            this.statusImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.statusImage.TabIndex = 6;
            this.statusImage.TabStop = false;
            this.statusImage.WaitOnLoad = true;
            // 
            // serviceStatusLabel
            // 
            this.serviceStatusLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.serviceStatusLabel.Location = new System.Drawing.Point(86, 60);
            this.serviceStatusLabel.Name = "serviceStatusLabel";
            this.serviceStatusLabel.Size = new System.Drawing.Size(265, 13);
            this.serviceStatusLabel.TabIndex = 9;
            this.serviceStatusLabel.Text = "serviceStatusLabel";
            // 
            // startServiceLink
            // 
            this.startServiceLink.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.startServiceLink.Location = new System.Drawing.Point(229, 81);
            this.startServiceLink.Name = "startServiceLink";
            this.startServiceLink.Size = new System.Drawing.Size(125, 13);
            this.startServiceLink.TabIndex = 8;
            this.startServiceLink.TabStop = true;
            this.startServiceLink.Text = "Start Service";
            this.startServiceLink.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.startServiceLink.Visible = false;
            this.startServiceLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.startServiceLink_LinkClicked);
            // 
            // startServiceBgWorker
            // 
            this.startServiceBgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.startServiceBgWorker_DoWork);
            this.startServiceBgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.startServiceBgWorker_RunWorkerCompleted);
            // 
            // ServiceNotRunning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ServiceNotRunning";
            this.Load += new System.EventHandler(this.ServiceNotRunning_Load);
            this.lineBox.ResumeLayout(false);
            this.lineBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusImage)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label serviceStatusLabel;
        private System.Windows.Forms.LinkLabel startServiceLink;
        private System.Windows.Forms.PictureBox statusImage;
        private System.ComponentModel.BackgroundWorker startServiceBgWorker;

        /// <summary>
        /// A user retry goes through the same path as the automatic attempt made on Load.
        /// </summary>
        private void startServiceLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            this.StartWindowsService();
        }

        private void startServiceBgWorker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                // The wait scope covers both the status query and the start call, and is disposed
                // on every exit, including the early return for NotInstalled.
                using(UserRecognizeWait wait = new UserRecognizeWait(false)) {
                    switch(this._singletonService.IsWindowsServiceRunning()) {
                    case SingletonServiceFactory.ServiceStatus.Running:
                        // already running, do nothing
                        break;
                    case SingletonServiceFactory.ServiceStatus.NotInstalled:
                        // Nothing can be started; the completed handler will find NotInstalled
                        // again and show that message.
                        return;
                    case SingletonServiceFactory.ServiceStatus.Stopped:
                        this._singletonService.StartWindowsService();
                        break;
                    default:
                        // An unexpected status is handled like a failed start by the catch below.
                        throw new Exception("unknown value");
                    }
                }
            } catch(Exception exp) {
                // Errors are handled here instead of being left in the worker's result, so
                // RunWorkerCompleted still runs normally and decides the display from a fresh
                // status query.
                _log.Error("Failed to start Windows Home Server on Facebook service", exp);
                QMessageBox.Show(exp.Message, Resources.txtServiceStartFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void startServiceBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // The status is queried again here, not passed from DoWork, so the display reflects
            // the service as it is after the attempt.
            switch(this._singletonService.IsWindowsServiceRunning()) {
            case SingletonServiceFactory.ServiceStatus.Running:
                // mark as ready
                AddinStateManager.Instance.SetState(AddinState.Ready);
                break;
            case SingletonServiceFactory.ServiceStatus.NotInstalled:
                this.statusImage.Image = Resources.imgError;
                this.serviceStatusLabel.Text = Resources.txtServiceStatusNotInstalled;
                // Not installed cannot be fixed from this page, so the link stays hidden and
                // disabled.
                this.startServiceLink.Visible = false;
                this.startServiceLink.Enabled = false;
                break;
            case SingletonServiceFactory.ServiceStatus.Stopped:
                this.statusImage.Image = Resources.imgError;
                this.serviceStatusLabel.Text = Resources.txtServiceStatusStopped;
                // Stopped after an attempt: the link is shown and re-enabled so the user can try
                // again.
                this.startServiceLink.Visible = true;
                this.startServiceLink.Enabled = true;
                break;
            default:
                throw new Exception("unknown value");
            }
        }
        
        private void StartWindowsService() {
            if(_log.IsDebugEnabled)
                _log.Debug("Starting Windows Home Server on Facebook singleton service...");

            this.statusImage.Image = Resources.imgProgressAnim;
            // Disabling the link first keeps a second click from calling RunWorkerAsync while the
            // worker is busy, which BackgroundWorker rejects with an InvalidOperationException.
            this.startServiceLink.Enabled = false;
            this.serviceStatusLabel.Text = Resources.txtServiceStatusStarting;

            // start the service in a background worker wrapped up in a user-busy-wait scope
            this.startServiceBgWorker.RunWorkerAsync();
        }

        private void ServiceNotRunning_Load(object sender, EventArgs e) {
            // The first start attempt happens on Load without any user action; the link starts
            // hidden until that attempt leaves the service stopped.
            this.StartWindowsService();
        }
    }
}
