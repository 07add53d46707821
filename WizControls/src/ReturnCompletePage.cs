/*
 * Closing page of the return flow. It hides Back and Cancel, marks itself as the last page,
 * returns no next page, and labels the Next button from the BUTTON_CLOSE resource.
 */
using System.Windows.Forms;
using System.Collections;

namespace WizControls
{
    public class ReturnCompletePage : WizPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label CReturnComplete;
        private System.Windows.Forms.Label LBL_RETURN_COMPLETE;

        public ReturnCompletePage(WizardForm sourceForm, Hashtable prevRequests) : base(sourceForm, "RETURN_COMPLETE_PAGE", prevRequests)
        {
            InitializeComponent();
            // Replaces the designer name "ReturnCompletePage" with the page name passed to the
            // base constructor.
            this.Name = PageName;
        }

        public override WizPage GenerateNextPage()
        {
            return null;
        }

        public override bool HideCancelButton()
        {
            return true;
        }

        public override bool HideBackButton()
        {
            return true;
        }

        public override bool IsLastPage()
        {
            return true;
        }

        public override string NextButtonLabel()
        {
            return base.GetResource("BUTTON_CLOSE");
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
            this.CReturnComplete = new System.Windows.Forms.Label();
            this.LBL_RETURN_COMPLETE = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CReturnComplete
            // 
            this.CReturnComplete.AutoSize = true;
            this.CReturnComplete.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CReturnComplete.ForeColor = System.Drawing.Color.Gray;
            this.CReturnComplete.Location = new System.Drawing.Point(0, 0);
            this.CReturnComplete.Name = "CReturnComplete";
            this.CReturnComplete.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CReturnComplete.Size = new System.Drawing.Size(176, 45);
            this.CReturnComplete.TabIndex = 9;
            this.CReturnComplete.Text = "Return Complete";
            // 
            // LBL_RETURN_COMPLETE
            // 
            this.LBL_RETURN_COMPLETE.Location = new System.Drawing.Point(60, 90);
            this.LBL_RETURN_COMPLETE.Name = "LBL_RETURN_COMPLETE";
            this.LBL_RETURN_COMPLETE.Size = new System.Drawing.Size(330, 55);
            this.LBL_RETURN_COMPLETE.TabIndex = 10;
            this.LBL_RETURN_COMPLETE.Text = "Return is Complete.  To Activate this feature for another radio, Register the feature again.";
            // 
            // ReturnCompletePage
            // 
            this.Controls.Add(this.LBL_RETURN_COMPLETE);
            this.Controls.Add(this.CReturnComplete);
            this.Name = "ReturnCompletePage";
            this.Size = new System.Drawing.Size(461, 248);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
