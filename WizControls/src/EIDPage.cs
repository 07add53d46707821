/*
 * Collects an entitlement ID on a wizard page and chooses the next page from the action type. Each
 * edit republishes the text as the EntitlementID request, clears IsRequestProcessed, and enables
 * Next only for non-empty text; AllowNextClick applies the same rule. ProcessRequest passes
 * FEATURE_FILTER_LIST from earlier requests on unchanged. GenerateNextPage copies the action type
 * and purpose to the page it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using resource_handler;
using custom_exception;

namespace WizControls
{
    public partial class EIDPage : WizPage
    {
        /// <summary>
        /// Registers the page under the name "EID_PAGE", which ReturningFeaturesPage passes to
        /// GoToPage to come back here after a failed return; Name is then overwritten with PageName
        /// after the designer has set its own value.
        /// </summary>
        public EIDPage(WizardForm sourceForm, Hashtable prevRequests):
            base(sourceForm, "EID_PAGE", prevRequests)
        {
            InitializeComponent();
            this.Name = this.PageName;
        }

        public override WizPage GenerateNextPage()
        {
            WizPage nextPage;

            // Register and view-registered both lead to feature selection, and return leads to
            // device selection; any other action type has no successor and raises
            // E_WIZ_INVALID_ACTION_TYPE.
            if (WizConst.ACTION_TYPE.REGISTER == this.ActionType ||
                WizConst.ACTION_TYPE.VIEW_REGISTERED == this.ActionType)
            {
                nextPage = new SelectFeaturePage(this.GetParentWizardForm(), this.Requests);
            } 
            else if (WizConst.ACTION_TYPE.RETURN == this.ActionType) 
            {
                nextPage = new ReturnConnectedDevicesPage(this.GetParentWizardForm(), this.Requests);
            }
            else
            {
                CCustomException ex = WizPage.ExceptionHandler.CreateException(CCustomException.HRESULT.E_WIZ_INVALID_ACTION_TYPE,
                    this.GetType().ToString(), "GenerateNextPage", System.Environment.StackTrace);
                throw ex;
            }

            nextPage.ActionType = this.ActionType;
            nextPage.PagePurpose = this.PagePurpose;

            return nextPage;
        }

        public override void ProcessRequest(Hashtable prevRequests)
        {
            List<string> filterList = (List<string>)WizPage.GetRequest(prevRequests, "FEATURE_FILTER_LIST");

            this.MakeRequest("FEATURE_FILTER_LIST", filterList);
        }

        public override Boolean HideBackButton()
        {
            Boolean isHidden = false;

            // Back is hidden only in view-registered mode; every other action type keeps it
            // visible.
            if (WizConst.ACTION_TYPE.VIEW_REGISTERED == this.ActionType)
            {
                isHidden = true;
            }

            return isHidden;
        }

        public override bool AllowNextClick()
        {
            bool allow = true;

            if (true == String.IsNullOrEmpty(this.EID_ENTER.Text))
            {
                allow = false;
            }

            return allow;
        }

        /// <summary>
        /// Runs on every keystroke or paste, so the request always holds the latest text, including
        /// an empty string after the box is cleared.
        /// </summary>
        private void EID_ENTER_TextChanged(object sender, EventArgs e)
        {
            string text = this.EID_ENTER.Text;

            this.MakeRequest("EntitlementID", text);

            //in case the user presses the 'Back' and changes the EID.
            this.IsRequestProcessed = false;

            if (false == string.IsNullOrEmpty(text))
            {
                this.EnableNextButton();
            }
            else
            {
                this.DisableNextButton();
            }
        }
    }
}
