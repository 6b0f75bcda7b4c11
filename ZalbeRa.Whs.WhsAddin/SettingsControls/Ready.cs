/*
 * Settings page that shows a fixed status, an OK image and a running text, inside the base class's
 * lineBox.
 */
namespace ZalbeRa.Whs.WhsAddin.SettingsControls {
    using System;

    /// <summary>
    /// Settings page shown while the background service runs.
    /// </summary>
    public class Ready : SettingsControlBase {
        public Ready(ZalbeRaSettingsTab tab) : base(tab) {
            if(_log.IsDebugEnabled)
                _log.Debug("Initialization start");

            try {
                // The base constructor has already created lineBox, which the designer code fills.
                this.InitializeComponent();

                if(_log.IsDebugEnabled)
                    _log.Debug("Initialization done");
            } catch(Exception e) {
                _log.Fatal("Failed to initialize", e);
                throw;
            }
        }

        private void InitializeComponent() {
            System.Windows.Forms.PictureBox statusImage = new System.Windows.Forms.PictureBox();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            this.lineBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(statusImage)).BeginInit();
            this.SuspendLayout();
            // 
            // lineBox
            // 
            this.lineBox.Controls.Add(statusImage);
            this.lineBox.Controls.Add(label7);
            this.lineBox.Title = "Facebook";
            // 
            // label7
            // 
            label7.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new System.Drawing.Point(61, 38);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(279, 22);
            label7.TabIndex = 7;
            label7.Text = "Service is running.";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusImage
            // 
            statusImage.Image = global::ZalbeRa.Whs.WhsAddin.Properties.Resources.imgOk;
            statusImage.Location = new System.Drawing.Point(7, 25);
            statusImage.Name = "statusImage";
            statusImage.Size = new System.Drawing.Size(48, 48);
            statusImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            statusImage.TabIndex = 6;
            statusImage.TabStop = false;
            // 
            // Ready
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Ready";
            this.lineBox.ResumeLayout(false);
            this.lineBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(statusImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
