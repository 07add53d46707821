/*
 * Collects an entitlement ID and keeps it in the request table under "EntitlementID". It also
 * carries the FEATURE_FILTER_LIST entry from earlier requests forward. The box is set up with
 * ConvertToUpperCase and a RestrictedChars set of A–Z, digits and hyphen. Each edit stores the
 * text, marks the page unprocessed and enables or disables Next. Moving forward works only for the
 * REGISTER action.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using resource_handler;
using SFCResourceIDs;
using custom_exception;
using CustomTextBox;

using System.Collections.Generic;

namespace WizControls
{
    /// <summary>
    /// This is the page where user enters EID to be registered
    /// </summary>
    public class AppEIDPage : WizPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Label CRegisterEID;
        /// <summary>
        /// Single-line input capped at 255 characters; its TextChanged handler is wired in
        /// InitializeComponent, so every edit reaches the request table.
        /// </summary>
        private CustomTextBox.CCustomTextBox EID_ENTER;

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
            this.EID_ENTER.Maximum = ((long)(0));
            this.EID_ENTER.MaxLength = 255;
            this.EID_ENTER.Minimum = ((long)(0));
            this.EID_ENTER.Multiline = false;
            this.EID_ENTER.Name = "EID_ENTER";
            this.EID_ENTER.PasswordChar = '\0';
            this.EID_ENTER.RestrictedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-";
            this.EID_ENTER.Size = new System.Drawing.Size(312, 20);
            this.EID_ENTER.TabIndex = 8;
            this.EID_ENTER.Text = "";
            this.EID_ENTER.ValueType = CustomTextBox.CCustomTextBox.valueTypes.alphaNumeric;
            this.EID_ENTER.TextChanged += new System.EventHandler(this.EID_ENTER_TextChanged);
            
            // 
            // AppEIDPage
            // 
            this.Controls.Add(this.EID_ENTER);
            this.Controls.Add(this.CRegisterEID);
            this.Name = "AppEIDPage";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceForm"></param>
        public AppEIDPage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "APPEID_PAGE", prevRequests)
        {
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            // Overwrites the designer-assigned Name "AppEIDPage" with PageName.
            this.Name = PageName;
        }

        /// <summary>
        /// Override base class, to return an instance of the next page
        /// </summary>
        /// <returns></returns>
        public override WizPage GenerateNextPage()
        {
            WizPage nextPage;
            
            // Only registration has a successor; every other action type throws, so the copying
            // below runs only for REGISTER.
            if (this.ActionType == WizConst.ACTION_TYPE.REGISTER)
            {
                nextPage = new AppSelectFeaturePage(GetParentWizardForm(), Requests);
            }
            else
            {
                //not supported today
                CCustomException exception = ExceptionHandler.CreateException(
                    (CCustomException.HRESULT)SFCRESOURCEIDS.UNSUPPORTED_APP_OPERATION_ERROR,
                      this.GetType().ToString(),
                        "GenerateNextPage",
                        Environment.StackTrace);
                throw exception;
            }

            
            // The next page receives the same action type and purpose as this one.
            nextPage.ActionType = this.ActionType; //need to pass this on
            nextPage.PagePurpose = this.PagePurpose;
            return nextPage;
        }

        public override void ProcessRequest(Hashtable prevRequests)
        {
            // Takes the filter list from the previous pages' requests and stores it again in this
            // page's requests, passing it one step further.
            List<String> featureFilterList = (List<String>)GetRequest(prevRequests, "FEATURE_FILTER_LIST");
            MakeRequest("FEATURE_FILTER_LIST", featureFilterList);
        }

        public override Boolean HideBackButton()
        {
            Boolean hide = false; //default
            // Back is hidden only in VIEW_REGISTERED mode; any other action keeps it visible.
            if (this.ActionType == WizConst.ACTION_TYPE.VIEW_REGISTERED)
            {
                hide = true;
            }
            return hide;
        }

        public override Boolean AllowNextClick()
        {
            Boolean allowNext = true;
            //disabling next state
            if (String.IsNullOrEmpty(EID_ENTER.Text))
            {
                // Null or empty text blocks Next; any character, even a lone "-", allows it.
                allowNext = false;
            }
            return allowNext;
        }

        private void EID_ENTER_TextChanged(object sender, System.EventArgs e)
        {
            //get the current text value and update the EID_STRING in the request table
            String eid = EID_ENTER.Text;
            // Stored on every edit, including when the box becomes empty.
            MakeRequest("EntitlementID", eid);
            // Marked unprocessed because the stored ID has just changed.
            this.IsRequestProcessed = false; //needs to be reprocessed
            // Same rule as AllowNextClick, applied immediately as the user types.
            if (!String.IsNullOrEmpty(eid))
            {
                EnableNextButton();
            }
            else
            {
                DisableNextButton();
            }
        }
    }
}
