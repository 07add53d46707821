/*
 * Opening page of the activation wizard: it shows a heading and an instruction, sets its
 * ActionType to ACTIVATE, and hides the Back button. On Next it builds a ConnectedDevicesPage that
 * shares this page's request table and copies this page's ActionType and PagePurpose.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WizControls
{
    public class ActivateFirstPage : WizPage
    {
        IContainer components = null;
        Label CActivateInfo;
        Label LBL_ACTIVATE_INFO;

        public ActivateFirstPage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "ACTIVATE_FIRST_PAGE", prevRequests)
        {
            InitializeComponent();
            // Replaces the designer name "ActivateFirstPage" with the PageName that the base
            // constructor receives.
            this.Name = PageName;
        }

        public override WizPage GenerateNextPage()
        {
            WizPage nextPage = 
                new ConnectedDevicesPage(GetParentWizardForm(), 
                                         this.Requests);


            // This copy passes the ACTIVATE mode set in InitializeComponent on to the next page.
            nextPage.ActionType = this.ActionType;
            nextPage.PagePurpose = this.PagePurpose ;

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

        void InitializeComponent()
        {
            this.CActivateInfo = new System.Windows.Forms.Label();
            this.LBL_ACTIVATE_INFO = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CActivateInfo
            // 
            this.CActivateInfo.AutoSize = true;
            this.CActivateInfo.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CActivateInfo.ForeColor = System.Drawing.Color.Gray;
            this.CActivateInfo.Location = new System.Drawing.Point(0, 0);
            this.CActivateInfo.Name = "CActivateInfo";
            this.CActivateInfo.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CActivateInfo.Size = new System.Drawing.Size(166, 45);
            this.CActivateInfo.TabIndex = 2;
            this.CActivateInfo.Text = "Activate Device";
            // 
            // LBL_ACTIVATE_INFO
            // 
            this.LBL_ACTIVATE_INFO.Location = new System.Drawing.Point(60, 90);
            this.LBL_ACTIVATE_INFO.Name = "LBL_ACTIVATE_INFO";
            this.LBL_ACTIVATE_INFO.Size = new System.Drawing.Size(330, 158);
            this.LBL_ACTIVATE_INFO.TabIndex = 3;
            this.LBL_ACTIVATE_INFO.Text = "In order to Activate the feature, connect the desired device and choose one or mo" +
                "re features to enable.";
            // 
            // ActivateFirstPage
            // 
            this.ActionType = WizConst.ACTION_TYPE.ACTIVATE;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.LBL_ACTIVATE_INFO);
            this.Controls.Add(this.CActivateInfo);
            this.Name = "ActivateFirstPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
