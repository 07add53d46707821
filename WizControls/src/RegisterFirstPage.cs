/*
 * Opening page of the register flow. It shows instructions, hides Back, and leads to EIDPage.
 * InitializeComponent sets the action type to REGISTER and the purpose to RADIOFEATURE, and
 * GenerateNextPage copies both onto the next page.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using resource_handler;

namespace WizControls
{
    public class RegisterFirstPage : WizPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label LBL_REGISTER_INFO;
        private System.Windows.Forms.Label CRegisterInfo;
        
        public RegisterFirstPage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "REGISTER_FIRST_PAGE", prevRequests)
        {
            InitializeComponent();

            this.Name = PageName;

            // A FEATURE_FILTER_LIST from earlier requests is passed to MakeRequest under the same
            // key. Nothing happens when the table is null or lacks that key.
            if (prevRequests != null && prevRequests.Contains("FEATURE_FILTER_LIST"))
            {
                MakeRequest("FEATURE_FILTER_LIST", prevRequests["FEATURE_FILTER_LIST"]);
            }
        }


        public override WizPage GenerateNextPage()
        {
            // The EID page gets this page's request table, so any filter list added above goes
            // along with it.
            WizPage nextPage = new EIDPage(base.GetParentWizardForm(), base.Requests);
            nextPage.ActionType = base.ActionType;
            nextPage.PagePurpose = base.PagePurpose;

            return nextPage;
        }  

        public override bool HideBackButton()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.LBL_REGISTER_INFO = new System.Windows.Forms.Label();
            this.CRegisterInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // LBL_REGISTER_INFO
            // 
            this.LBL_REGISTER_INFO.Location = new System.Drawing.Point(60, 90);
            this.LBL_REGISTER_INFO.Name = "LBL_REGISTER_INFO";
            this.LBL_REGISTER_INFO.Size = new System.Drawing.Size(330, 158);
            this.LBL_REGISTER_INFO.TabIndex = 0;
            this.LBL_REGISTER_INFO.Text = "In order to Register Devices, enter the EID provided to you through e-mail, choose a Feature from the order, then enter the Serial Number for each device.";
            // 
            // CRegisterInfo
            // 
            this.CRegisterInfo.AutoSize = true;
            this.CRegisterInfo.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CRegisterInfo.ForeColor = System.Drawing.Color.Gray;
            this.CRegisterInfo.Location = new System.Drawing.Point(0, 0);
            this.CRegisterInfo.Name = "CRegisterInfo";
            this.CRegisterInfo.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CRegisterInfo.Size = new System.Drawing.Size(169, 45);
            this.CRegisterInfo.TabIndex = 1;
            this.CRegisterInfo.Text = "Register Device";
            // 
            // RegisterFirstPage
            // 
            this.ActionType = WizConst.ACTION_TYPE.REGISTER;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.CRegisterInfo);
            this.Controls.Add(this.LBL_REGISTER_INFO);
            this.Name = "RegisterFirstPage";
            this.PagePurpose = WizConst.PAGE_PURPOSE.RADIOFEATURE;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
