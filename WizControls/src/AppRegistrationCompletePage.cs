/*
 * Final registration page: it shows a completion message and hides Cancel and Back. It reports
 * itself as the last page, returns no next page, and relabels Next with the BUTTON_CLOSE resource
 * text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using resource_handler;
using SFCResourceIDs;
using custom_exception;

namespace WizControls
{
    /// <summary>
    /// This is the complete page for Registration
    /// </summary>
    public class AppRegistrationCompletePage : WizPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Label CAppRegisterComplete;
        private System.Windows.Forms.Label APP_LBL_REGISTRATION_COMPLETE;


        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
            this.CAppRegisterComplete = new System.Windows.Forms.Label();
			this.APP_LBL_REGISTRATION_COMPLETE = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CRegisterComplete
            // 
            this.CAppRegisterComplete.AutoSize = true;
            this.CAppRegisterComplete.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CAppRegisterComplete.ForeColor = System.Drawing.Color.Gray;
            this.CAppRegisterComplete.Location = new System.Drawing.Point(0, 0);
            this.CAppRegisterComplete.Name = "CAppRegisterComplete";
            this.CAppRegisterComplete.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CAppRegisterComplete.Size = new System.Drawing.Size(222, 45);
            this.CAppRegisterComplete.TabIndex = 7;
            this.CAppRegisterComplete.Text = "Registration Complete";

            // 
            // LBL_REGISTRATION_COMPLETE
            // 
            this.APP_LBL_REGISTRATION_COMPLETE.Location = new System.Drawing.Point(60, 90);
            this.APP_LBL_REGISTRATION_COMPLETE.Name = "APP_LBL_REGISTRATION_COMPLETE";
            this.APP_LBL_REGISTRATION_COMPLETE.Size = new System.Drawing.Size(330, 55);
            this.APP_LBL_REGISTRATION_COMPLETE.TabIndex = 8;
            this.APP_LBL_REGISTRATION_COMPLETE.Text = "Registration is Complete.";

            // 
            // RegisterComplete
            // 
            this.Controls.Add(this.APP_LBL_REGISTRATION_COMPLETE);
            this.Controls.Add(this.CAppRegisterComplete);
            this.Name = "APPREGISTRATION_COMPLETE_PAGE";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceForm"></param>
        /// <param name="prevRequests"></param>
        public AppRegistrationCompletePage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "APPREGISTRATION_COMPLETE_PAGE", prevRequests)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Replaces the designer name "APPREGISTRATION_COMPLETE_PAGE" with PageName.
            this.Name = PageName;
        }

        /// <summary>
        /// No successor exists, so null is returned; IsLastPage below reports true for this page.
        /// </summary>
        public override WizPage GenerateNextPage()
        {
            // no other page to go to. So display nothing.
            return null;
        }

        public override bool HideCancelButton()
        {
            return true;
        }

        /// <summary>
        /// With Back and Cancel both hidden, Next (shown as Close) is the only navigation button
        /// this page leaves visible apart from Help.
        /// </summary>
        public override bool HideBackButton()
        {
            return true;
        }

        public override bool IsLastPage()
        {
            return true;
        }

        /// <summary>
        /// The label is looked up as a resource when requested rather than using a fixed string.
        /// </summary>
        public override String NextButtonLabel()
        {
            return GetResource("BUTTON_CLOSE");
        }
    }
}
