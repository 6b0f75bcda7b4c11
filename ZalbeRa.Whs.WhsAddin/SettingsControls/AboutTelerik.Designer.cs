namespace ZalbeRa.Whs.WhsAddin.SettingsControls
{
    partial class AboutTelerik
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutTelerik));
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.LinkLabel telerikLink = new System.Windows.Forms.LinkLabel();
            this.lineBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // lineBox
            // 
            this.lineBox.Controls.Add(label1);
            this.lineBox.Controls.Add(telerikLink);
            this.lineBox.Size = new System.Drawing.Size(355, 121);
            this.lineBox.Title = "About Telerik Controls";
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(12, 19);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(329, 82);
            label1.TabIndex = 2;
            label1.Text = resources.GetString("label1.Text");
            // 
            // telerikLink
            // 
            telerikLink.Location = new System.Drawing.Point(246, 101);
            telerikLink.Name = "telerikLink";
            telerikLink.Size = new System.Drawing.Size(108, 14);
            telerikLink.TabIndex = 3;
            telerikLink.TabStop = true;
            telerikLink.Text = "Homepage";
            telerikLink.TextAlign = System.Drawing.ContentAlignment.TopRight;
            telerikLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.telerikLink_LinkClicked);
            // 
            // AboutTelerik
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AboutTelerik";
            this.Size = new System.Drawing.Size(355, 121);
            this.lineBox.ResumeLayout(false);
            this.lineBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
