namespace WizControls
{
    partial class RegistrationCompletePage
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
            this.CRegisterComplete = new System.Windows.Forms.Label();
            this.LBL_REGISTRATION_COMPLETE = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CRegisterComplete
            // 
            this.CRegisterComplete.AutoSize = true;
            this.CRegisterComplete.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CRegisterComplete.ForeColor = System.Drawing.Color.Gray;
            this.CRegisterComplete.Location = new System.Drawing.Point(0, 0);
            this.CRegisterComplete.Name = "CRegisterComplete";
            this.CRegisterComplete.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CRegisterComplete.Size = new System.Drawing.Size(222, 45);
            this.CRegisterComplete.TabIndex = 7;
            this.CRegisterComplete.Text = "Registration Complete";
            // 
            // LBL_REGISTRATION_COMPLETE
            // 
            this.LBL_REGISTRATION_COMPLETE.Location = new System.Drawing.Point(60, 90);
            this.LBL_REGISTRATION_COMPLETE.Name = "LBL_REGISTRATION_COMPLETE";
            this.LBL_REGISTRATION_COMPLETE.Size = new System.Drawing.Size(330, 55);
            this.LBL_REGISTRATION_COMPLETE.TabIndex = 8;
            this.LBL_REGISTRATION_COMPLETE.Text = "Registration is Complete. In order to Activate the feature, connect the Registere" +
                "d devices and choose \'Activate Device\' from the Features menu.";
            // 
            // RegistrationCompletePage
            // 
            this.Controls.Add(this.LBL_REGISTRATION_COMPLETE);
            this.Controls.Add(this.CRegisterComplete);
            this.Name = "REGISTRATION_COMPLETE_PAGE";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label CRegisterComplete;
        private System.Windows.Forms.Label LBL_REGISTRATION_COMPLETE;
    }
}
