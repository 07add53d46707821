using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using ValleNor;
using System.Collections; 

namespace WizControls
{
    /// <summary>
    /// RegisteringDevices presents a progress bar while the system registers active devices.
    /// </summary>
    public class RegisteringDevices : WizPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label CRegisterProgress;
        private System.Windows.Forms.ProgressBar PG_REGISTRATION;
        private CommunicationStatusChangeHandler statusHandler;
        private int registeredRSNCount;
        private string activationId;

        /// <summary>
        /// Constructor sets up event handler and dispatches to base class constructor.
        /// </summary>
        /// <param name="sourceForm">WizardForm object that starts off the registration/re-registration control.</param>
        /// <param name="prevRequests">Previous page requests.</param>
        public RegisteringDevices(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "REGISTERING_DEVICES_PAGE", prevRequests)
        {
            InitializeComponent();
            this.Name = PageName;
            // The bar ends at the last status code, Done (11), because the status handler writes
            // the status code's numeric value straight into Value, which must stay within 0 to 11.
            PG_REGISTRATION.Maximum = (int)ManagedFlxCommsStatusCodes.flxCommsStatusDone;
            statusHandler = new CommunicationStatusChangeHandler(CommunicationStatusChange);
            // LoadFirst lets this page process on arrival, since it has no buttons for the user to
            // continue.
            LoadFirst = true;
        }

        private System.Windows.Forms.Label LBL_PROGRESS_REGISTRATION;

        /// <summary>
        /// Overrides the GenerateNextPage to return the registration complete page as the next page.
        /// </summary>
        /// <returns>WizPage the registration complete page.</returns>
        public override WizPage GenerateNextPage()
        {
            WizPage nextPage = new RegistrationCompletePage(GetParentWizardForm(), Requests);
            nextPage.ActionType = ActionType;
            nextPage.PagePurpose = PagePurpose;
            return nextPage;
        }

        /// <summary>
        /// Hide the back button (overridden, never changeable.)
        /// </summary>
        /// <returns>bool true.</returns>
        public override bool HideBackButton()
        {
            return true;
        }

        /// <summary>
        /// Hide the next button (overridden, never changeable.)
        /// </summary>
        /// <returns>bool true.</returns>
        public override bool HideNextButton()
        {
            return true;
        }

        /// <summary>
        /// Hide the cancel button (overridden, never changeable.)
        /// </summary>
        /// <returns>bool true.</returns>
        public override bool HideCancelButton()
        {
            return true;
        }

        /// <summary>
        /// Hide the help button (overridden, never changeable.)
        /// </summary>
        /// <returns>bool true.</returns>
        public override bool HideHelpButton()
        {
            return true;
        }

        /// <summary>
        /// Handle the page request processing.
        /// </summary>
        /// <param name="prevRequests">Previous page requests.</param>
        public override void ProcessRequest(Hashtable prevRequests)
        {
            bool dummy;
            // Any override of the next page is ignored on this path.
            ProcessRequest(prevRequests, out dummy);
        }


        /// <summary>
        /// Check whether RSN was already registered
        /// </summary>
        /// <param name="licManager">License manager used to retrieve the registered license items.</param>
        /// <param name="RSN">Radio serial numbers to check.</param>
        /// <param name="outRSN">Only the REGISTERABLE RSNs</param>
        private void CheckRegisteredRSN(SfcLicenseManager.CLicenseManager licManager, List<string> RSN, out List<string> outRSN)
        {
            outRSN = new List<string>();
            List<SfcLicenseManager.CLicenseItem> licItems;

            licManager.RetrieveLicenseInfo(activationId, out licItems);

            // The counter is reset each call so it holds only this run's count of serial numbers
            // already licensed.
            registeredRSNCount = 0;
            foreach (string str in RSN)
            {
                bool found = Find(str, licItems);
                if (!found)
                    outRSN.Add(str);
                else
                    registeredRSNCount++;
            }
        }

        private bool Find(string RSN, List<SfcLicenseManager.CLicenseItem> licItems)
        {
            bool found = false;

            foreach (SfcLicenseManager.CLicenseItem item in licItems)
            {
                // Serial numbers are compared without regard to case.
                if (string.Compare(RSN, item.RadioSN, true) == 0)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Handle the page request processing.
        /// </summary>
        /// <param name="prevRequests">Previous page requests.</param>
        /// <param name="nextPageOverridden">Gets set to true if the registration move to next page is overridden.</param>
        public override void ProcessRequest(Hashtable prevRequests, out bool nextPageOverridden)
        {
            nextPageOverridden = false;
            try
            {
                activationId = (string)GetRequest(prevRequests, "ActivationID");
                string total = (string)GetRequest(prevRequests, "Total_Purchased");
                List<string> rsn = (List<string>)GetRequest(prevRequests, "RadioSN");
                List<string> outRSN;
                SfcLicenseManager.CLicenseManager licManager = new SfcLicenseManager.CLicenseManager();
                // Already registered serial numbers are filtered out before RegisterRadio, so only
                // new ones are sent.
                CheckRegisteredRSN(licManager, rsn, out outRSN);

                LBL_PROGRESS_REGISTRATION.Text = GetResource("Lbl_ActiveBegin");
                // The total purchased must parse as a whole number; otherwise the general handler
                // below sends the user to the entitlement page.
                licManager.RegisterRadio(activationId, Convert.ToInt32(total, System.Globalization.CultureInfo.InvariantCulture), outRSN, statusHandler);
                LBL_PROGRESS_REGISTRATION.Text = GetResource("Lbl_ActiveFinish");

                // If any serial number was already registered, the user goes back to add serial
                // numbers, even though the remaining ones were just sent for registration.
                if (registeredRSNCount > 0)
                {
                    GoToPage("ADD_SERIAL_NUMBER_PAGE", true);
                    custom_exception.CCustomException ex
                        = WizPage.ExceptionHandler.CreateException(
                            custom_exception.CCustomException.HRESULT.CUSTOM_EID_ERROR_NO_SELECTABLE_FLX_RADIO_SERIAL_NUMBERS_FOUND
                            , this.GetType().ToString()
                            , "ProcessRequest"
                            , Environment.StackTrace);
                    throw ex;
                }
                else
                {
                    // On success the page moves on by itself and reports the override so the
                    // caller does not navigate again.
                    GoToNextPage(this);
                    nextPageOverridden = true;
                }
            }
            catch(custom_exception.CCustomException ce)
            {
                // The already-registered error already went to the serial number page, so only
                // other custom errors redirect to the entitlement page; all are rethrown.
                if ((uint)custom_exception.CCustomException.HRESULT.CUSTOM_EID_ERROR_NO_SELECTABLE_FLX_RADIO_SERIAL_NUMBERS_FOUND != ce.ErrorID)
                {
                    GoToPage("EID_PAGE", true);
                }
                throw ce;
            }
            catch (Exception e)
            {
                GoToPage("EID_PAGE", true);
                if (custom_exception.CCustomException.CheckErrorIDExsists(e))
                {
                    custom_exception.CCustomException.Rethrow(e);
                }
                else
                {
                    // An exception with no error ID gets the creation error code prefixed to its
                    // Source, separated by a bar, before being rethrown.
                    e.Source = ((uint)custom_exception.CCustomException.HRESULT.CUSTOM_ID_CREATION_ERROR).ToString(System.Globalization.CultureInfo.InvariantCulture) + "| " + e.Source;
                    custom_exception.CCustomException.Rethrow(e);
                }
            }
            
        } // End ProcessRequest

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.CRegisterProgress = new System.Windows.Forms.Label();
            this.PG_REGISTRATION = new System.Windows.Forms.ProgressBar();
            this.LBL_PROGRESS_REGISTRATION = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CRegisterProgress
            // 
            this.CRegisterProgress.AutoSize = true;
            this.CRegisterProgress.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CRegisterProgress.ForeColor = System.Drawing.Color.Gray;
            this.CRegisterProgress.Location = new System.Drawing.Point(0, 0);
            this.CRegisterProgress.Name = "CRegisterProgress";
            this.CRegisterProgress.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CRegisterProgress.Size = new System.Drawing.Size(219, 45);
            this.CRegisterProgress.TabIndex = 6;
            this.CRegisterProgress.Text = "Registering Devices...";
            // 
            // PG_REGISTRATION
            // 
            this.PG_REGISTRATION.Location = new System.Drawing.Point(26, 128);
            this.PG_REGISTRATION.Name = "PG_REGISTRATION";
            this.PG_REGISTRATION.Size = new System.Drawing.Size(403, 23);
            this.PG_REGISTRATION.TabIndex = 7;
            // 
            // LBL_PROGRESS_REGISTRATION
            // 
            this.LBL_PROGRESS_REGISTRATION.AutoSize = true;
            this.LBL_PROGRESS_REGISTRATION.Location = new System.Drawing.Point(23, 99);
            this.LBL_PROGRESS_REGISTRATION.Name = "LBL_PROGRESS_REGISTRATION";
            this.LBL_PROGRESS_REGISTRATION.Size = new System.Drawing.Size(75, 16);
            this.LBL_PROGRESS_REGISTRATION.TabIndex = 8;
            this.LBL_PROGRESS_REGISTRATION.Text = "Doing stuff...";
            // 
            // RegisteringDevices
            // 
            this.Controls.Add(this.LBL_PROGRESS_REGISTRATION);
            this.Controls.Add(this.PG_REGISTRATION);
            this.Controls.Add(this.CRegisterProgress);
            this.Name = "RegisteringDevices";
            this.Size = new System.Drawing.Size(461, 248);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ManagedFlxCommsStatusCodes CommunicationStatusChange(ManagedFlxCommsStatusCodes statusOld, ManagedFlxCommsStatusCodes statusNew)
        {
            {
                LBL_PROGRESS_REGISTRATION.Text = CommStatusConverter.GetString(statusNew, this);
                // The status code's numeric value is used as the bar position, so codes must fall
                // within the bar's range of 0 to 11.
                PG_REGISTRATION.Value = (int)statusNew;
                // Forces a repaint, since the registration call runs on the UI thread and would
                // otherwise block painting until it returns.
                Update();
            }
            return statusNew;
        }

    }
    /// <summary>
    /// Convert manage flxCommsState code to the resource string.
    /// </summary>
    public static class CommStatusConverter
    {
        /// <summary>
        /// Built once from the first page passed in and then kept for all later calls, so later
        /// pages' resources are not used.
        /// </summary>
        static Dictionary<ManagedFlxCommsStatusCodes, string> dictStatus;

        /// <summary>
        /// Obtain the converted resource string
        /// </summary>
        /// <param name="stCode">Communication status code to convert.</param>
        /// <param name="page">Wizard page used to look up the resource strings.</param>
        /// <returns>The resource string for the status code.</returns>
        public static string GetString(ManagedFlxCommsStatusCodes stCode, WizPage page)
        {
            if (dictStatus == null)
                dictStatus = InitStatusConverter(page);

            // A status code missing from the table throws KeyNotFoundException.
            return (dictStatus[stCode]);
        }

        private static Dictionary<ManagedFlxCommsStatusCodes, string> InitStatusConverter(WizPage page)
        {
            Dictionary<ManagedFlxCommsStatusCodes, string> statusCode = new Dictionary<ManagedFlxCommsStatusCodes, string>();
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusError, page.GetResource("flxStatusError"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusSuccess, page.GetResource("flxStatusSuccess"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusNotSet, page.GetResource("flxStatusNotSet"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusCancelledByUser, page.GetResource("flxStatusCancelledByUser"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusCreatingRequest, page.GetResource("flxStatusCreatingRequest"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusRequestCreated, page.GetResource("flxStatusRequestCreated"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusContextCreated, page.GetResource("flxStatusContextCreated"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusConnected, page.GetResource("flxStatusConnected"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusRequestSent, page.GetResource("flxStatusRequestSent"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusPolingForResponse, page.GetResource("flxStatusPolingForResponse"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusWaitingForResponse, page.GetResource("flxStatusWaitingForResponse"));
            statusCode.Add(ManagedFlxCommsStatusCodes.flxCommsStatusDone, page.GetResource("flxStatusDone"));
            return statusCode;
        }
    };

    
}
