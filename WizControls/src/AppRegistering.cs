using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using custom_exception;
using resource_handler;
using SFCResourceIDs;
using ValleNor;
using SfcLicenseManager;


namespace WizControls
{
    /// <summary>
    /// This is the page where EID registration (activation) takes place.
    /// </summary>
    public class AppRegistering : WizPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        private System.Windows.Forms.Label CAppRegisterProgress;
        private System.Windows.Forms.ProgressBar APP_PG_REGISTRATION;
        private System.Windows.Forms.Label APP_LBL_PROGRESS_REGISTRATION;

        //communication status change handler
        private ValleNor.CommunicationStatusChangeHandler statusHandler;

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
            this.CAppRegisterProgress = new System.Windows.Forms.Label();
            this.APP_PG_REGISTRATION = new System.Windows.Forms.ProgressBar();
            this.APP_LBL_PROGRESS_REGISTRATION = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CRegisterProgress
            // 
            this.CAppRegisterProgress.AutoSize = true;
            this.CAppRegisterProgress.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CAppRegisterProgress.ForeColor = System.Drawing.Color.Gray;
            this.CAppRegisterProgress.Location = new System.Drawing.Point(0, 0);
            this.CAppRegisterProgress.Name = "CAppRegisterProgress";
            this.CAppRegisterProgress.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CAppRegisterProgress.Size = new System.Drawing.Size(219, 45);
            this.CAppRegisterProgress.TabIndex = 6;
            this.CAppRegisterProgress.Text = "Registering ...";

            // 
            // APP_PG_REGISTRATION
            // 
            this.APP_PG_REGISTRATION.Location = new System.Drawing.Point(26, 128);
            this.APP_PG_REGISTRATION.Name = "APP_PG_REGISTRATION";
            this.APP_PG_REGISTRATION.Size = new System.Drawing.Size(403, 23);
            this.APP_PG_REGISTRATION.TabIndex = 7;

            // 
            // APP_LBL_PROGRESS_REGISTRATION
            // 
            this.APP_LBL_PROGRESS_REGISTRATION.AutoSize = true;
            this.APP_LBL_PROGRESS_REGISTRATION.Location = new System.Drawing.Point(23, 99);
            this.APP_LBL_PROGRESS_REGISTRATION.Name = "APP_LBL_PROGRESS_REGISTRATION";
            this.APP_LBL_PROGRESS_REGISTRATION.Size = new System.Drawing.Size(75, 16);
            this.APP_LBL_PROGRESS_REGISTRATION.TabIndex = 8;
            this.APP_LBL_PROGRESS_REGISTRATION.Text = "Doing stuff...";
            // 
            // RegisterProgress
            // 
            this.Controls.Add(this.APP_LBL_PROGRESS_REGISTRATION);
            this.Controls.Add(this.APP_PG_REGISTRATION);
            this.Controls.Add(this.CAppRegisterProgress);
            this.Name = "AppRegistering";
            this.Size = new System.Drawing.Size(461, 248);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceForm"></param>
        /// <param name="prevRequests"></param>
        public AppRegistering(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "APPREGISTERING_PAGE", prevRequests)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            this.Name = PageName;
            //set the max val of progress bar to 11 - we don't care how long they take right now
            APP_PG_REGISTRATION.Maximum = (int)ManagedFlxCommsStatusCodes.flxCommsStatusDone; //for 11 steps

            //set communication status changed event handler
            statusHandler = new CommunicationStatusChangeHandler(CommunicationStatusChange);
            // LoadFirst is set here and read only by the base page.
            LoadFirst = true;
        }

        /// <summary>
        /// Override base class, to return an instance of the next page
        /// </summary>
        /// <returns></returns>
        public override WizPage GenerateNextPage()
        {
            WizPage nextPage = new AppRegistrationCompletePage(GetParentWizardForm(), Requests);
            nextPage.ActionType = ActionType; //need to pass this on
            nextPage.PagePurpose = PagePurpose;
            return nextPage;
        }

        public override bool HideBackButton()
        {
            return true;
        }

        public override bool HideNextButton()
        {
            //no more next button allowed.
            return true;
        }

        public override bool HideCancelButton()
        {
            return true;
        }

        public override bool HideHelpButton()
        {
            return true;
        }

        /// <summary>
        /// Override base class to perform registration request 
        /// </summary>
        /// <param name="prevRequests"></param>
        public override void ProcessRequest(Hashtable prevRequests)
        {
            Boolean nextPageOverridden;
            // The base page's overload gets the same handling; the overridden flag is dropped
            // because this call has no caller that uses it.
            ProcessRequest(prevRequests, out nextPageOverridden);
        }

        /// <summary>
        /// Override base class to perform registration request 
        /// </summary>
        /// <param name="prevRequests"></param>
        /// <param name="nextPageOverridden"></param>
        public override void ProcessRequest(Hashtable prevRequests, out Boolean nextPageOverridden)
        {
            nextPageOverridden = false;

            try
            {
                //Get the list of features available
                LinkedList<CFeatureItem> featureItems = (LinkedList<CFeatureItem>)GetRequest(prevRequests, "FEATURE_LIST");
                CLicenseManager lm = new CLicenseManager();

                APP_LBL_PROGRESS_REGISTRATION.Text = GetResource("Lbl_ActiveBegin");
                //Through each of the feature items and activate them
                foreach (CFeatureItem item in featureItems)
                {
                    // Finding a feature that is already activated stops the whole loop. Features
                    // registered before it in the loop stay registered.
                    Boolean isActivated = lm.CheckAppFeature(item.ProductName, "1.0");
					if (isActivated)
					{
						CCustomException exception = ExceptionHandler.CreateException(
												(CCustomException.HRESULT)SFCRESOURCEIDS.FEATURE_ALREADY_ACTIVATED,
											  this.GetType().ToString(),
												"ProcessRequest",
												Environment.StackTrace);
						throw exception;
					}
                    // Registration reports progress through statusHandler, which updates the label
                    // and the bar.
                    lm.RegisterAppFeature(item.ActivationId, statusHandler);
                }

                APP_LBL_PROGRESS_REGISTRATION.Text = GetResource("Lbl_ActiveFinish");
                // Moves to the next page from inside the processing step, so the flag is set to
                // tell the caller not to navigate again.
                GoToNextPage(this);
                nextPageOverridden = true;
            }
            catch (CCustomException exception)
            {
                // On any failure the wizard goes back to the EID page before the exception is
                // rethrown.
                GoToPage("APPEID_PAGE", true);
                throw exception;
            }
            catch (Exception ex)
            {
                GoToPage("APPEID_PAGE", true);
                if (CCustomException.CheckErrorIDExsists(ex))
                {
                    CCustomException.Rethrow(ex);
                }
                else
                {
                    // The error ID is prefixed to Source in the format "id| source" so that later
                    // handling can tell this is a known error.
                    ex.Source = ((Int32)SFCRESOURCEIDS.PROCESS_REQUEST_ERROR).ToString(System.Globalization.CultureInfo.InvariantCulture) + "| " + ex.Source; //To check whether it is custom exception or not
                    CCustomException.Rethrow(ex);
                }
            }
        }

        private ManagedFlxCommsStatusCodes CommunicationStatusChange(ManagedFlxCommsStatusCodes statusOld, ManagedFlxCommsStatusCodes statusNew)
        {
            APP_LBL_PROGRESS_REGISTRATION.Text = CommStatusConverter.GetString(statusNew, this);
            APP_PG_REGISTRATION.Value = (int)statusNew;
            // Forces a repaint while activation is blocking the UI thread; otherwise the GUI would
            // update only once, at the end.
            this.Update(); //need to call this so that we get GUI update - otherwise we would only get one last GUI update at end of activation
            return statusNew;
        }
    }
}
