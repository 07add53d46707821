/*
 * Returns a licensed feature as soon as the page's request is processed, with all four wizard
 * buttons hidden. It reads the device IP, serial and license item from earlier requests, tests the
 * license server, and disables the feature on the device through the parent form. It then calls
 * ReturnFeature, whose status callbacks update the label and progress bar. On success it moves to
 * ReturnCompletePage; on failure it sends the wizard back to EID_PAGE and rethrows, except for the
 * no-feature-selected error, which is swallowed.
 */
using System;
using System.Collections;
using System.Globalization;
using custom_exception;

namespace WizControls
{
    public partial class ReturningFeaturesPage : WizPage
    {
        /// <summary>
        /// Built once in the constructor and passed to ReturnFeature, so each status change is
        /// reported to CommunicationStatusChange.
        /// </summary>
        private ValleNor.CommunicationStatusChangeHandler statusHandler;

        public ReturningFeaturesPage(WizardForm sourceForm, Hashtable prevRequests) : base(sourceForm, "RETURNING_FEATURES_PAGE", prevRequests)
        {
            this.InitializeComponent();
            this.Name = this.PageName;

            // The bar's maximum equals the done status code, so the bar is full once the status
            // reaches done.
            this.PG_RETURN.Maximum = (int)ValleNor.ManagedFlxCommsStatusCodes.flxCommsStatusDone;
            this.statusHandler = new ValleNor.CommunicationStatusChangeHandler(this.CommunicationStatusChange);
            this.LoadFirst = true;
        }

        public override WizPage GenerateNextPage()
        {
            WizPage nextPage = new ReturnCompletePage(GetParentWizardForm(), Requests);
            nextPage.ActionType = ActionType;
            nextPage.PagePurpose = PagePurpose;

            return nextPage;
        }

        public override Boolean HideBackButton()
        {
            return true;
        }

        public override Boolean HideNextButton()
        {
            return true;
        }

        public override Boolean HideCancelButton()
        {
            return true;
        }

        public override Boolean HideHelpButton()
        {
            return true;
        }

        /// <summary>
        /// Sets the request nessesary in order to unregister the feature in the feature server.
        /// </summary>
        /// <param name="prevRequests"></param>
        public override void ProcessRequest(Hashtable prevRequests)
        {
            bool dummy;
            // The flag is discarded, so callers of this overload cannot tell that navigation
            // already happened.
            ProcessRequest(prevRequests, out dummy);
        }

        public override void ProcessRequest(Hashtable prevRequests, out bool nextPageOverridden)
        {
            nextPageOverridden = false;

            try
            {
                String comServerIPAddress = (String)WizPage.GetRequest(prevRequests, "IP_ADDRESS");
                String standardComServerSerialNumber = (String)WizPage.GetRequest(prevRequests, "RadioSN");
                SfcLicenseManager.CLicenseItem licItem = (SfcLicenseManager.CLicenseItem)WizPage.GetRequest(prevRequests, "CLicenseItem");

                SfcLicenseManager.CLicenseManager licMgr = new SfcLicenseManager.CLicenseManager();


                this.LBL_STATUS_RETURN.Text = this.GetResource("Lbl_returnBegin");

                // Called before the device is changed, so if it throws, neither DisableFeature nor
                // ReturnFeature runs.
                licMgr.TestServerConnection();

                this.GetParentWizardForm().DisableFeature(comServerIPAddress, standardComServerSerialNumber, licItem.ActivationId, licItem.ProductID);

                licMgr.ReturnFeature(licItem, this.statusHandler);

                this.LBL_STATUS_RETURN.Text = this.GetResource("Lbl_returnFinish");

                this.GoToNextPage(this);
                // Navigation is already done here, and this flag tells the caller not to advance
                // again.
                nextPageOverridden = true;
            }
            catch (CCustomException e)
            {
                //HRESULT for Return Feature error code
                if ((UInt32)CCustomException.HRESULT.E_WIZ_NO_FEATURE_SELECTED_FOR_RETURN != e.ErrorID)
                {
                    // Reached for every custom error except E_WIZ_NO_FEATURE_SELECTED_FOR_RETURN,
                    // which is swallowed without navigating; all others send the wizard back to
                    // EID_PAGE and are rethrown.
                    this.GoToPage("EID_PAGE", true);
                    throw e;
                }
            }
            catch (Exception e)
            {
                this.GoToPage("EID_PAGE", true);
                if (CCustomException.CheckErrorIDExsists(e))
                {
                    CCustomException.Rethrow(e);
                }
                else
                {
                    // Errors without an ID are tagged by prefixing Source with the decimal
                    // E_WIZ_REGISTER_SCREEN_EXCEPTION code, so a Source of "X" becomes "<code>|
                    // X".
                    e.Source = ((UInt32)CCustomException.HRESULT.E_WIZ_REGISTER_SCREEN_EXCEPTION).ToString(CultureInfo.InvariantCulture) + "| " + e.Source;
                    CCustomException.Rethrow(e);
                }
            }
        }

        private ValleNor.ManagedFlxCommsStatusCodes CommunicationStatusChange(
            ValleNor.ManagedFlxCommsStatusCodes statusOld,
            ValleNor.ManagedFlxCommsStatusCodes statusNew)
        {

            this.LBL_STATUS_RETURN.Text = CommStatusConverter.GetString(statusNew, this);
            // A status code outside 0 to Maximum would make ProgressBar throw
            // ArgumentOutOfRangeException.
            this.PG_RETURN.Value = (int)statusNew;
            // Update repaints the label and bar right away instead of waiting for the next paint
            // message.
            this.Update();

            return statusNew;
        }

    }
}
