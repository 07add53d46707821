/*
 * Final page of the activation flow: it has no next page, reports itself as last, hides Back and
 * Cancel, and labels the Next button from the BUTTON_CLOSE resource, so the user can only close
 * the wizard here.
 */
using System.Windows.Forms;
using System.Collections;

namespace WizControls
{
    public class ActivationCompletePage : WizPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label CActivateComplete;
        private System.Windows.Forms.Label LBL_ACTIVATION_COMPLETE;

        public ActivationCompletePage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "ACTIVATION_COMPLETE_PAGE", prevRequests)
        {
            InitializeComponent();
            // Replaces the Name that InitializeComponent set with the page name passed to the base
            // constructor.
            this.Name = PageName;
        }

        public override WizPage GenerateNextPage()
        {
            // No next page exists; the wizard relies on IsLastPage to end the flow here.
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
            this.CActivateComplete = new System.Windows.Forms.Label();
            this.LBL_ACTIVATION_COMPLETE = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CActivateComplete
            // 
            this.CActivateComplete.AutoSize = true;
            this.CActivateComplete.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CActivateComplete.ForeColor = System.Drawing.Color.Gray;
            this.CActivateComplete.Location = new System.Drawing.Point(0, 0);
            this.CActivateComplete.Name = "CActivateComplete";
            this.CActivateComplete.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CActivateComplete.Size = new System.Drawing.Size(203, 45);
            this.CActivateComplete.TabIndex = 8;
            this.CActivateComplete.Text = "Activation Complete";
            // 
            // LBL_ACTIVATION_COMPLETE
            // 
            this.LBL_ACTIVATION_COMPLETE.Location = new System.Drawing.Point(60, 90);
            this.LBL_ACTIVATION_COMPLETE.Name = "LBL_ACTIVATION_COMPLETE";
            this.LBL_ACTIVATION_COMPLETE.Size = new System.Drawing.Size(330, 55);
            this.LBL_ACTIVATION_COMPLETE.TabIndex = 9;
            this.LBL_ACTIVATION_COMPLETE.Text = "Activation is Complete.  The feature is enabled in the device and ready to be configured via CPS.";
            // 
            // ActivationCompletePage
            // 
            this.Controls.Add(this.LBL_ACTIVATION_COMPLETE);
            this.Controls.Add(this.CActivateComplete);
            this.Name = "ACTIVATION_COMPLETE_PAGE";
            this.Size = new System.Drawing.Size(461, 248);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
