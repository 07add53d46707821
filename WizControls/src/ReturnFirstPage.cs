/*
 * Opening page of the return flow. It shows instructions loaded from this class's resources, hides
 * Back, and leads to EIDPage. InitializeComponent sets the action type to RETURN and sets no page
 * purpose, so GenerateNextPage copies whatever purpose the base page holds.
 */
using System.Windows.Forms;
using System.Collections;
using custom_exception;

namespace WizControls
{
    public class ReturnFirstPage : WizPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label CReturnInfo;
        private System.Windows.Forms.Label LBL_RETURN_INFORMATION;

        public ReturnFirstPage(WizardForm sourceForm, Hashtable prevRequests) : base(sourceForm, "RETURN_FIRST_PAGE", prevRequests)
        {
            InitializeComponent();
            this.Name = PageName;
        }


        public override WizPage GenerateNextPage()
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReturnFirstPage));
            this.CReturnInfo = new System.Windows.Forms.Label();
            this.LBL_RETURN_INFORMATION = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CReturnInfo
            // 
            this.CReturnInfo.AutoSize = true;
            this.CReturnInfo.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CReturnInfo.ForeColor = System.Drawing.Color.Gray;
            this.CReturnInfo.Location = new System.Drawing.Point(0, 0);
            this.CReturnInfo.Name = "CReturnInfo";
            this.CReturnInfo.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CReturnInfo.Size = new System.Drawing.Size(169, 45);
            this.CReturnInfo.TabIndex = 3;
            this.CReturnInfo.Text = "Return Features";
            // 
            // LBL_RETURN_INFORMATION
            // 
            this.LBL_RETURN_INFORMATION.Location = new System.Drawing.Point(60, 90);
            this.LBL_RETURN_INFORMATION.Name = "LBL_RETURN_INFORMATION";
            this.LBL_RETURN_INFORMATION.Size = new System.Drawing.Size(330, 158);
            this.LBL_RETURN_INFORMATION.TabIndex = 4;
            this.LBL_RETURN_INFORMATION.Text = resources.GetString("LBL_RETURN_INFORMATION.Text");
            // 
            // ReturnFirstPage
            // 
            this.ActionType = WizConst.ACTION_TYPE.RETURN;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.LBL_RETURN_INFORMATION);
            this.Controls.Add(this.CReturnInfo);
            this.Name = "ReturnFirstPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
