using System;
using System.Windows.Forms;

namespace WizControls
{
    public partial class EIDPage : WizPage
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
            this.CRegisterEID = new System.Windows.Forms.Label();
            this.EID_ENTER = new CustomTextBox.CCustomTextBox();
            this.SuspendLayout();
            // 
            // CRegisterEID
            // 
            this.CRegisterEID.AutoSize = true;
            this.CRegisterEID.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CRegisterEID.ForeColor = System.Drawing.Color.Gray;
            this.CRegisterEID.Location = new System.Drawing.Point(0, 0);
            this.CRegisterEID.Name = "CRegisterEID";
            this.CRegisterEID.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CRegisterEID.Size = new System.Drawing.Size(114, 45);
            this.CRegisterEID.TabIndex = 3;
            this.CRegisterEID.Text = "Enter EID";
            // 
            // EID_ENTER
            // 
            this.EID_ENTER.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EID_ENTER.ConvertToUpperCase = true;
            this.EID_ENTER.DetectUrls = false;
            this.EID_ENTER.IsValidChars = true;
            this.EID_ENTER.Location = new System.Drawing.Point(63, 115);
            this.EID_ENTER.Maximum = 0;
            this.EID_ENTER.MaxLength = 255;
            this.EID_ENTER.Minimum = 0;
            this.EID_ENTER.Multiline = false;
            this.EID_ENTER.Name = "EID_ENTER";
            this.EID_ENTER.PasswordChar = '\0';
            this.EID_ENTER.RestrictedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-";
            this.EID_ENTER.Size = new System.Drawing.Size(312, 20);
            this.EID_ENTER.TabIndex = 8;
            this.EID_ENTER.Text = "";
            this.EID_ENTER.ValueType = CustomTextBox.CCustomTextBox.valueTypes.TYPE_MIXED_STRING;
            this.EID_ENTER.TextChanged += new System.EventHandler(this.EID_ENTER_TextChanged);
            // 
            // EIDPage
            // 
            this.Controls.Add(this.EID_ENTER);
            this.Controls.Add(this.CRegisterEID);
            this.Name = "EIDPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label CRegisterEID;
        private CustomTextBox.CCustomTextBox EID_ENTER;

    }
}
