namespace ZalbeRa.Whs.WhsAddin.SettingsControls
{
    partial class ErrorReporting
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.updateTimer = new System.Windows.Forms.Timer( this.components );
            this.statusImage = new System.Windows.Forms.PictureBox();
            this.statusLabel = new System.Windows.Forms.Label();
            this.allowSubmitting = new System.Windows.Forms.CheckBox();
            this.lineBox.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.statusImage ) ).BeginInit();
            this.SuspendLayout();
            // 
            // lineBox
            // 
            this.lineBox.Controls.Add( this.allowSubmitting );
            this.lineBox.Controls.Add( this.statusImage );
            this.lineBox.Controls.Add( this.statusLabel );
            this.lineBox.Size = new System.Drawing.Size( 355, 109 );
            this.lineBox.Title = "Error Reporting";
            // 
            // updateTimer
            // 
            this.updateTimer.Interval = 5000;
            this.updateTimer.Tick += new System.EventHandler( this.updateTimer_Tick );
            // 
            // statusImage
            // 
            this.statusImage.Image = global::ZalbeRa.Whs.WhsAddin.Properties.Resources.imgProgressAnim;
            this.statusImage.Location = new System.Drawing.Point( 16, 59 );
            this.statusImage.Name = "statusImage";
            this.statusImage.Size = new System.Drawing.Size( 24, 24 );
            this.statusImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.statusImage.TabIndex = 2;
            this.statusImage.TabStop = false;
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point( 46, 51 );
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size( 311, 40 );
            this.statusLabel.TabIndex = 4;
            this.statusLabel.Text = "statusLabel";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // allowSubmitting
            // 
            this.allowSubmitting.AutoSize = true;
            this.allowSubmitting.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.allowSubmitting.Location = new System.Drawing.Point( 8, 28 );
            this.allowSubmitting.Name = "allowSubmitting";
            this.allowSubmitting.Size = new System.Drawing.Size( 286, 17 );
            this.allowSubmitting.TabIndex = 9;
            this.allowSubmitting.Text = "Help improving this Add-in by uploading Error Reports.";
            this.allowSubmitting.UseVisualStyleBackColor = true;
            this.allowSubmitting.CheckedChanged += new System.EventHandler( this.allowSubmitting_CheckedChanged );
            // 
            // ErrorReporting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ErrorReporting";
            this.Size = new System.Drawing.Size( 355, 109 );
            this.Load += new System.EventHandler( this.ErrorReporting_Load );
            this.lineBox.ResumeLayout( false );
            this.lineBox.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.statusImage ) ).EndInit();
            this.ResumeLayout( false );

        }
        #endregion

        private System.Windows.Forms.Timer updateTimer;
        private System.Windows.Forms.PictureBox statusImage;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.CheckBox allowSubmitting;

    }
}
