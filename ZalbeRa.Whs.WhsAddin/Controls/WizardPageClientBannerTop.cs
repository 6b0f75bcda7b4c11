namespace ZalbeRa.Whs.WhsAddin.Controls {
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.HomeServer.Controls;
    using ZalbeRa.Whs.WhsAddin.SettingsControls;

    /// <summary>
    /// Banner page for the client wizard. Its minimum and maximum size both equal 494 by 248, so
    /// the host cannot stretch or shrink it.
    /// </summary>
    public class WizardPageClientBannerTop : WizardPageClientBase {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        public WizardPageClientBannerTop() {
            this.InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();

            // Designer components are released first, then the base control.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // WizardPageClientBannerTop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximumSize = new System.Drawing.Size(494, 248);
            this.MinimumSize = new System.Drawing.Size(494, 248);
            this.Name = "WizardPageClientBannerTop";
            this.Size = new System.Drawing.Size(494, 248);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
