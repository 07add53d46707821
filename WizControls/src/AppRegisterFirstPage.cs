using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using resource_handler;
using SFCResourceIDs;
using custom_exception;

namespace WizControls
{
    /// <summary>
    /// This is the first page for Registration
    /// </summary>
    public class AppRegisterFirstPage : WizPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Label APP_LBL_REGISTER_INFO;
        private System.Windows.Forms.Label CAppRegisterInfo;
        /// <summary>
        /// Keeps the table passed to the constructor, because ForwardRequest reads the filter list
        /// from it rather than from Requests.
        /// </summary>
        private Hashtable requests;
        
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
        /// <param name="title">The Name of the page cannot be hardcoded, 
        /// because the multiple instance of this page cannot have the same title.</param>
        /// <param name="content">The Name of the page cannot be hardcoded, 
        /// because the multiple instance of this page cannot have the same description.</param> 
        private void InitializeComponent(string title, string content)
        {
            this.APP_LBL_REGISTER_INFO = new System.Windows.Forms.Label();
            this.CAppRegisterInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // APP_LBL_REGISTER_INFO
            // 
            this.APP_LBL_REGISTER_INFO.Location = new System.Drawing.Point(60, 90);
            this.APP_LBL_REGISTER_INFO.Name = content;
            this.APP_LBL_REGISTER_INFO.Size = new System.Drawing.Size(330, 158);
            this.APP_LBL_REGISTER_INFO.TabIndex = 0;
            this.APP_LBL_REGISTER_INFO.Text = "In order to Register Feature, enter the EID provided to you through " +
                "e-mail, choose a Feature from the order.";
            // 
            // CAppRegisterInfo
            // 
            this.CAppRegisterInfo.AutoSize = true;
            this.CAppRegisterInfo.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CAppRegisterInfo.ForeColor = System.Drawing.Color.Gray;
            this.CAppRegisterInfo.Location = new System.Drawing.Point(0, 0);
            this.CAppRegisterInfo.Name = title;
            this.CAppRegisterInfo.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CAppRegisterInfo.Size = new System.Drawing.Size(169, 45);
            this.CAppRegisterInfo.TabIndex = 1;
            this.CAppRegisterInfo.Text = "Register Feature";

            ActionType = WizConst.ACTION_TYPE.REGISTER;
            // 
            // AppRegisterFirstPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.CAppRegisterInfo);
            this.Controls.Add(this.APP_LBL_REGISTER_INFO);
            this.Name = "AppRegisterFirstPage";
            PagePurpose = WizConst.PAGE_PURPOSE.RADIOFEATURE;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceForm"></param>
        /// <param name="prevRequests"></param>
        public AppRegisterFirstPage(WizardForm sourceForm, Hashtable prevRequests, String title, String content)
            : base(sourceForm, "APPREGISTER_FIRST_PAGE", prevRequests)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent(title, content);

            // Resets the Name that InitializeComponent set to the fixed page name.
            this.Name = PageName;

            //need these to pass to the child
            requests = prevRequests;
        }

        /// <summary>
        /// Override base class, to return an instance of the next page
        /// </summary>
        /// <returns></returns>
        public override WizPage GenerateNextPage()
        {
            WizPage nextPage = new AppEIDPage(GetParentWizardForm(), Requests);
            nextPage.ActionType = ActionType; //need to pass this on
            nextPage.PagePurpose = PagePurpose;
            return nextPage;
        }

        public override void ForwardRequest()
        {
            // Copies the filter list from the constructor's table into this page's requests so
            // that the EID page can read it.
            List<String> featureFilterList = (List<String>)GetRequest(requests, "FEATURE_FILTER_LIST");
            MakeRequest("FEATURE_FILTER_LIST", featureFilterList);

        }
        //need to hide the back button for cases where entry into the Radio is through feature return, etc.
        public override Boolean HideBackButton()
        {
            return true;
        }

    }
}
