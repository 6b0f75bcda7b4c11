namespace ZalbeRa.Whs.WhsAddin.SettingsControls {
    partial class About {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.aboutVersionTextLabel = new System.Windows.Forms.Label();
            this.line1 = new Microsoft.HomeServer.Controls.Line();
            this.instanceId = new System.Windows.Forms.TextBox();
            System.Windows.Forms.LinkLabel homepageLink = new System.Windows.Forms.LinkLabel();
            System.Windows.Forms.LinkLabel showLicenseLink = new System.Windows.Forms.LinkLabel();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this.lineBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // homepageLink
            // 
            homepageLink.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            homepageLink.Location = new System.Drawing.Point(271, 74);
            homepageLink.Name = "homepageLink";
            homepageLink.Size = new System.Drawing.Size(84, 13);
            homepageLink.TabIndex = 9;
            homepageLink.TabStop = true;
            homepageLink.Text = "Homepage";
            homepageLink.TextAlign = System.Drawing.ContentAlignment.TopRight;
            homepageLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.homepageLink_LinkClicked);
            // 
            // lineBox
            // 
            this.lineBox.Controls.Add(showLicenseLink);
            this.lineBox.Controls.Add(label1);
            this.lineBox.Controls.Add(this.line1);
            this.lineBox.Controls.Add(this.instanceId);
            this.lineBox.Size = new System.Drawing.Size(355, 152);
            this.lineBox.Title = "About Windows Home Server on Facebook";
            // 
            // showLicenseLink
            // 
            showLicenseLink.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            showLicenseLink.LinkArea = new System.Windows.Forms.LinkArea(32, 5);
            showLicenseLink.Location = new System.Drawing.Point(12, 134);
            showLicenseLink.Name = "showLicenseLink";
            showLicenseLink.Size = new System.Drawing.Size(270, 18);
            showLicenseLink.TabIndex = 12;
            showLicenseLink.TabStop = true;
            showLicenseLink.Text = "Licensed under the terms of the Ms-RL.";
            showLicenseLink.UseCompatibleTextRendering = true;
            showLicenseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.showLicenseLink_LinkClicked);
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(12, 106);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(87, 14);
            label1.TabIndex = 15;
            label1.Text = "Instance ID:";
            // 
            // aboutVersionTextLabel
            // 
            this.aboutVersionTextLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.aboutVersionTextLabel.Location = new System.Drawing.Point(12, 25);
            this.aboutVersionTextLabel.Name = "aboutVersionTextLabel";
            this.aboutVersionTextLabel.Size = new System.Drawing.Size(261, 65);
            this.aboutVersionTextLabel.TabIndex = 8;
            this.aboutVersionTextLabel.Text = "aboutVersionTextLabel";
            // 
            // line1
            // 
            this.line1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(213)))), ((int)(((byte)(232)))));
            this.line1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(213)))), ((int)(((byte)(232)))));
            this.line1.Location = new System.Drawing.Point(0, 93);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(354, 1);
            this.line1.TabIndex = 14;
            // 
            // instanceId
            // 
            this.instanceId.BackColor = System.Drawing.Color.White;
            this.instanceId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.instanceId.Location = new System.Drawing.Point(105, 106);
            this.instanceId.Name = "instanceId";
            this.instanceId.ReadOnly = true;
            this.instanceId.Size = new System.Drawing.Size(226, 13);
            this.instanceId.TabIndex = 16;
            this.instanceId.Text = "instanceId";
            this.instanceId.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // About
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aboutVersionTextLabel);
            this.Controls.Add(homepageLink);
            this.Name = "About";
            this.Size = new System.Drawing.Size(355, 152);
            this.Controls.SetChildIndex(this.lineBox, 0);
            this.Controls.SetChildIndex(homepageLink, 0);
            this.Controls.SetChildIndex(this.aboutVersionTextLabel, 0);
            this.lineBox.ResumeLayout(false);
            this.lineBox.PerformLayout();
            this.ResumeLayout(false);
        }


        #endregion
        private System.Windows.Forms.Label aboutVersionTextLabel;
        private Microsoft.HomeServer.Controls.Line line1;
        private System.Windows.Forms.TextBox instanceId;
    }
}
