namespace WizControls
{
    partial class ReturningFeaturesPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.CReturnProgress = new System.Windows.Forms.Label();
            this.LBL_STATUS_RETURN = new System.Windows.Forms.Label();
            this.PG_RETURN = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // CReturnProgress
            // 
            this.CReturnProgress.AutoSize = true;
            this.CReturnProgress.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CReturnProgress.ForeColor = System.Drawing.Color.Gray;
            this.CReturnProgress.Location = new System.Drawing.Point(0, 0);
            this.CReturnProgress.Name = "CReturnProgress";
            this.CReturnProgress.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CReturnProgress.Size = new System.Drawing.Size(199, 45);
            this.CReturnProgress.TabIndex = 8;
            this.CReturnProgress.Text = "Returning Feature...";
            // 
            // LBL_STATUS_RETURN
            // 
            this.LBL_STATUS_RETURN.AutoSize = true;
            this.LBL_STATUS_RETURN.Location = new System.Drawing.Point(23, 99);
            this.LBL_STATUS_RETURN.Name = "LBL_STATUS_RETURN";
            this.LBL_STATUS_RETURN.Size = new System.Drawing.Size(75, 16);
            this.LBL_STATUS_RETURN.TabIndex = 10;
            this.LBL_STATUS_RETURN.Text = "Doing stuff...";
            // 
            // PG_RETURN
            // 
            this.PG_RETURN.Location = new System.Drawing.Point(26, 128);
            this.PG_RETURN.Name = "PG_RETURN";
            this.PG_RETURN.Size = new System.Drawing.Size(403, 23);
            this.PG_RETURN.TabIndex = 11;
            // 
            // ReturningFeaturesPage
            // 
            this.Controls.Add(this.PG_RETURN);
            this.Controls.Add(this.LBL_STATUS_RETURN);
            this.Controls.Add(this.CReturnProgress);
            this.Name = "RETURNING_FEATURES_PAGE";
            this.Size = new System.Drawing.Size(461, 248);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label CReturnProgress;
        private System.Windows.Forms.Label LBL_STATUS_RETURN;
        private System.Windows.Forms.ProgressBar PG_RETURN;
    }
}
