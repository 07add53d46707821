using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections; 

using SfcLicenseManager;

namespace WizControls
{
    /// <summary>
    /// SelectFeaturePage presents all of the Honeywell branded features in the system.
    /// </summary>
    public class SelectFeaturePage : WizPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label CRegisterFeature;
        private System.Windows.Forms.DataGridView DG_FEATURE_SELECTION;
        private string EID;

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
            this.CRegisterFeature = new System.Windows.Forms.Label();
            this.DG_FEATURE_SELECTION = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.DG_FEATURE_SELECTION)).BeginInit();
            this.SuspendLayout();
            // 
            // CRegisterFeature
            // 
            this.CRegisterFeature.AutoSize = true;
            this.CRegisterFeature.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CRegisterFeature.ForeColor = System.Drawing.Color.Gray;
            this.CRegisterFeature.Location = new System.Drawing.Point(0, 0);
            this.CRegisterFeature.Name = "CRegisterFeature";
            this.CRegisterFeature.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CRegisterFeature.Size = new System.Drawing.Size(157, 45);
            this.CRegisterFeature.TabIndex = 4;
            this.CRegisterFeature.Text = "Select Feature";
            // 
            // DG_FEATURE_SELECTION
            // 
            this.DG_FEATURE_SELECTION.AllowUserToAddRows = false;
            this.DG_FEATURE_SELECTION.AllowUserToDeleteRows = false;
            this.DG_FEATURE_SELECTION.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DG_FEATURE_SELECTION.BackgroundColor = System.Drawing.Color.White;
			this.DG_FEATURE_SELECTION.ColumnHeadersDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle() { Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft, BackColor = System.Drawing.Color.WhiteSmoke, Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))), ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64))))), SelectionBackColor = System.Drawing.Color.LightBlue, SelectionForeColor = System.Drawing.Color.Black, WrapMode = System.Windows.Forms.DataGridViewTriState.True };
            this.DG_FEATURE_SELECTION.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DG_FEATURE_SELECTION.GridColor = System.Drawing.Color.Gray;
            this.DG_FEATURE_SELECTION.Location = new System.Drawing.Point(0, 83);
            this.DG_FEATURE_SELECTION.MultiSelect = false;
            this.DG_FEATURE_SELECTION.Name = "DG_FEATURE_SELECTION";
            this.DG_FEATURE_SELECTION.ReadOnly = true;
            this.DG_FEATURE_SELECTION.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.DG_FEATURE_SELECTION.RowHeadersDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle() { Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft, BackColor = System.Drawing.Color.Gainsboro, Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))), ForeColor = System.Drawing.SystemColors.WindowText, SelectionBackColor = System.Drawing.SystemColors.Highlight, SelectionForeColor = System.Drawing.SystemColors.HighlightText, WrapMode = System.Windows.Forms.DataGridViewTriState.True };
            this.DG_FEATURE_SELECTION.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DG_FEATURE_SELECTION.Size = new System.Drawing.Size(461, 141);
            this.DG_FEATURE_SELECTION.TabIndex = 10;
            this.DG_FEATURE_SELECTION.SelectionChanged += new System.EventHandler(this.DG_FEATURE_SELECTION_SelectionChanged);
            // 
            // SelectFeaturePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.DG_FEATURE_SELECTION);
            this.Controls.Add(this.CRegisterFeature);
            this.Name = "SelectFeaturePage";
            ((System.ComponentModel.ISupportInitialize)(this.DG_FEATURE_SELECTION)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Constructor sets up event handler and dispatches to base class constructor.
        /// </summary>
        /// <param name="sourceForm">WizardForm object that starts off the registration/re-registration control.</param>
        /// <param name="prevRequests">Previous page requests.</param>
        public SelectFeaturePage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "SELECT_FEATURE_PAGE", prevRequests)
        {
            InitializeComponent();
            this.Name = PageName;
            // The page reruns ProcessRequest each time it is shown, so the grid is rebuilt from
            // the service rather than kept from an earlier visit.
            ShouldAlwaysRefresh = true;
        }

        /// <summary>
        /// Overridable method that allows a wizard page to support arbitrary next control flow. 
        /// </summary>
        /// <returns>WizPage the next wizard page to go to from this page, null if the GoToNextPage function implied by the sequential page order should be used.</returns>
        public override WizPage GenerateNextPage()
        {
            WizPage nextPage;
            // Only REGISTER and VIEW_REGISTERED have a next page; any other action type is treated
            // as a fatal error instead of falling back to sequential order.
            if (WizConst.ACTION_TYPE.REGISTER == ActionType)
            {
                nextPage = new AddSerialNumberPage(GetParentWizardForm(), Requests);
            }
            else if (WizConst.ACTION_TYPE.VIEW_REGISTERED == ActionType)
            {
                nextPage = new ViewRegisteredDevicesPage(GetParentWizardForm(), Requests);
            }
            else
            {
                //should never get here
                custom_exception.CCustomException ex
                    = WizPage.ExceptionHandler.CreateException(
                      custom_exception.CCustomException.HRESULT.CUSTOM_GENERAL_FATAL
                    , this.GetType().ToString()
                    , "GenerateNextPage"
                    , Environment.StackTrace);
                throw ex;
            }

            // The new page inherits this page's action type and purpose so later pages make the
            // same branch decisions.
            nextPage.ActionType = ActionType;
            nextPage.PagePurpose = PagePurpose;
            return nextPage;
        }

        /// <summary>
        /// Specifies if the NextButton on the WizardForm should be enabled.
        /// </summary>
        /// <returns>bool true if the NextButton should be enabled, false otherwise.</returns>
        public override bool AllowNextClick()
        {
            bool nextButtonEnable = true;

            // The grid allows a single row, so Next needs exactly one selected feature.
            if (DG_FEATURE_SELECTION.SelectedRows.Count <= 0)
            {
                nextButtonEnable = false;
            }
            
            return nextButtonEnable;
        }

        /// <summary>
        /// Overridable method that takes any requests generated by a wizard page (during accept page change), and
        /// formats them for submission to the next page. Specifically, a request should be placed in the 
        /// Requests hashtable in the form (key=pageName, pairCollection):
        /// 
        /// where pageName is the next page to reload, and pairCollection is an ArrayList that contains one
        /// or more key/value pairs for the request. 
        ///
        /// </summary>
        public override void ForwardRequest()
        {
            // The entitlement ID is passed on so the next page can query the same entitlement.
            MakeRequest("EntitlementID", EID);
        }

        /// <summary>
        /// Overridable method that allows a wizard page to gather any data from previous requests existing in the 
        /// Requests hashtable. Specifically, a wizard page's request should be contained in the Requests hashtable
        /// where key=this.PageName and the value is an ArrayList of key/value pairs for the request.
        /// 
        /// The wizard page may also overwrite the value of the Request (as specified next to GetRequest)
        /// and/or delete its own Request (as specified next to DeleteRequests).
        /// </summary>
        /// <param name="prevRequests">Hashtable containing previously made requests.</param>
        public override void ProcessRequest(Hashtable prevRequests)
        {
            string eid = (string)WizPage.GetRequest(prevRequests, "EntitlementID");
            // The filter list may be absent; null means no feature is hidden.
            List<string> featureFilterList = (List<string>)WizPage.GetRequest(prevRequests, "FEATURE_FILTER_LIST");

            IsRequestProcessed = false;

            // With no entitlement ID in the requests the grid is left as it was and nothing is
            // queried.
            if (null != eid)
            {
                EID = eid;

                CLicenseManager licManager = new CLicenseManager();

                List<CFeatureItem> features;
                string regionCode = GetRegionCode();
                bool isRegionProblem = false;
                bool doAssumeThisFeatureIsntInTheList = false;

                licManager.RetrieveFeatureInfo(EID, out features);

                // Columns are rebuilt on every pass so a reload never duplicates them; the hidden
                // ActivationID column must stay at index 0 because the selection handler reads it
                // by name.
                DG_FEATURE_SELECTION.Columns.Clear();
				DG_FEATURE_SELECTION.Columns.Add("ActivationID", "ActivationID");
				DG_FEATURE_SELECTION.Columns[0].Visible = false;
                DG_FEATURE_SELECTION.Columns.Add("FEATURE_NAME", GetResource("FEATURE_NAME"));
                DG_FEATURE_SELECTION.Columns[1].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
                // Keeps the feature name column at least half the grid width, e.g. 230 pixels for
                // the 461-pixel grid.
                DG_FEATURE_SELECTION.Columns[1].MinimumWidth = DG_FEATURE_SELECTION.Width / 2;
                DG_FEATURE_SELECTION.Columns.Add("NUMBER_AVAILABLE", GetResource("NUMBER_AVAILABLE"));
                DG_FEATURE_SELECTION.Columns.Add("NUMBER_ORDERED", GetResource("NUMBER_ORDERED"));

                // An entitlement with no features at all sends the user back to the entitlement
                // page before the error is thrown.
                if (0 >= features.Count)
                {
                    custom_exception.CCustomException ex
                       = WizPage.ExceptionHandler.CreateException(
                         custom_exception.CCustomException.HRESULT.CUSTOM_EID_ERROR_NO_HONEYWELL_OR_REGION_BRANDED_FEATURES_FOUND
                       , this.GetType().ToString()
                       , "ProcessRequest"
                       , Environment.StackTrace);

                    GoToPage("EID_PAGE", true);

                    throw ex;
                }
                {
					bool isInList = false;
                    foreach (CFeatureItem f in features)
                    {
                        // A feature counts as known only when CCPTags has a field named exactly as
                        // its product name.
                        System.Reflection.FieldInfo cptag = typeof(constants.CCPTags).GetField(f.ProductName);

                        if (null == cptag)
                        {
                            doAssumeThisFeatureIsntInTheList = true;
                        }
                        else
                            if (f.ProductName.StartsWith(regionCode + "_", StringComparison.Ordinal)
                                || f.ProductName.StartsWith("Bandit".ToUpperInvariant() + "_", StringComparison.Ordinal))
                            {
                                {
                                    // seen in Windows 8 64 bit and Win7 32 bit
                                    //certain features like EBT_1123 are mistakenly registering to the system with 1 being returned for all values correctly (with activation ids, etc.)
                                    //but they do not really exist in the Honeywell FA catalog - so there is an error returned for
                                    //GetResource("NON_REGION_EBT_1123") "String resource not found error"

                                    //The work around is to strip the leading region. from the call to GetResource, so in this example would become "NON_REGION_EBT_1123"

                                    #region // ------  Leading Region Stripper  -----
                                    string nonRegFeatureID = GetNonRegionFeatureID(f.ProductName);

                                    #endregion // ------  Leading Region Stripper END  -----

                                    #region // ------  Feature Filter  ------
                                    // Features named in the filter list are left out of the grid
                                    // and only remembered through isInList.
                                    if (null == featureFilterList)
                                    {
                                        DG_FEATURE_SELECTION.Rows.Add(f.ActivationId
                                                                        , GetResource(nonRegFeatureID)
                                                                        , f.NumAvailable
                                                                        , f.NumTotalOrdered);
                                    }
                                    else if (!featureFilterList.Contains(f.ProductName))
                                    {
                                        DG_FEATURE_SELECTION.Rows.Add(f.ActivationId
                                                                        , GetResource(nonRegFeatureID)
                                                                        , f.NumAvailable
                                                                        , f.NumTotalOrdered);
                                    }
                                    else
                                    {
                                        isInList = true;
                                    }
                                    #endregion // ------  Feature Filter END  -----
                                }
                            }
                            else
                            {
                                isRegionProblem = true;
                            }
                    }
                    
                    // The checks run in a fixed order: unknown feature, region mismatch, filtered
                    // feature, empty grid. The first that applies decides which error is raised,
                    // even when other rows were added.
                    if (doAssumeThisFeatureIsntInTheList)
                    {
                        custom_exception.CCustomException ex
                           = WizPage.ExceptionHandler.CreateException(
                             custom_exception.CCustomException.HRESULT.CUSTOM_EID_ERROR_FEATURE_NATIVE_CPTAG_RETRIEVED_AS_NULL
                           , this.GetType().ToString()
                           , "ProcessRequest"
                           , Environment.StackTrace);

                        GoToPage("EID_PAGE", true);

                        throw ex;
                    }
                    {
                        if (isRegionProblem)
                        {
                            custom_exception.CCustomException ex
                               = WizPage.ExceptionHandler.CreateException(
                                 custom_exception.CCustomException.HRESULT.CUSTOM_EID_ERROR_FEATURE_REGION_MISMATCH
                               , this.GetType().ToString()
                               , "ProcessRequest"
                               , Environment.StackTrace);

                            GoToPage("EID_PAGE", true);

                            throw ex;
                        }
                        {
							if (isInList)
							{
								custom_exception.CCustomException ex
								   = WizPage.ExceptionHandler.CreateException(
									 custom_exception.CCustomException.HRESULT.CUSTOM_EID_ERROR_FLEX_FEATURE_ALREADY_PURCHASED_BUT_NOT_ACTIVATED
								   , this.GetType().ToString()
								   , "ProcessRequest"
								   , Environment.StackTrace);

								// A filtered feature leaves the user on this page if other rows
								// remain, but the error is raised either way.
								if (0 >= DG_FEATURE_SELECTION.RowCount)
								{
									GoToPage("EID_PAGE", true);
								}

								throw ex;
							}
							{
								// Rows can all be skipped by region or filter even though the
								// service returned features, so an empty grid is checked
								// separately.
								if (0 >= DG_FEATURE_SELECTION.RowCount)
								{
									custom_exception.CCustomException ex
									   = WizPage.ExceptionHandler.CreateException(
										 custom_exception.CCustomException.HRESULT.CUSTOM_EID_ERROR_NO_HONEYWELL_OR_REGION_BRANDED_FEATURES_FOUND
									   , this.GetType().ToString()
									   , "ProcessRequest"
									   , Environment.StackTrace);

									GoToPage("EID_PAGE", true);

									throw ex;
								}
							}
                        }
                    }
                }
            }//end if null != eid
        }// end function

        /// <summary>
        /// If a user changes the selection, the selected feature is requested for the next page
        /// when it has licenses available; otherwise the selection is cleared.
        /// </summary>
        /// <param name="sender">The feature grid.</param>
        /// <param name="e">Event arguments.</param>
        private void DG_FEATURE_SELECTION_SelectionChanged(object sender, EventArgs e)
        {
            if (DG_FEATURE_SELECTION.SelectedRows.Count <= 0)
            {
                DisableNextButton();
            }
            else
            {
                // Row values are read by column name, so the names given in ProcessRequest must
                // match these.
                string activationId = DG_FEATURE_SELECTION.SelectedRows[0].Cells["ActivationID"].Value.ToString();

                string numRadios = DG_FEATURE_SELECTION.SelectedRows[0].Cells["NUMBER_AVAILABLE"].Value.ToString();
                string numOrdered = DG_FEATURE_SELECTION.SelectedRows[0].Cells["NUMBER_ORDERED"].Value.ToString();
                int n;
                try
                {
                    // A count that is not a whole number is taken as 0, which disables Next unless
                    // the action is viewing registrations.
                    n = Convert.ToInt32(
                        numRadios,
                        System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    n = 0;
                }

                // Registering needs at least one available license; viewing registrations also
                // accepts zero.
                if (n > 0 || (WizConst.ACTION_TYPE.VIEW_REGISTERED == ActionType && n >= 0))
                {
                    EnableNextButton();

                    MakeRequest("ActivationID", activationId);
                    MakeRequest("NUMBER_AVAILABLE", n);
                    MakeRequest("Total_Purchased", numOrdered);

                    // The new requests must be forwarded again, so the page is marked as not yet
                    // processed.
                    IsRequestProcessed = false;
                }
                else
                {
                    DisableNextButton();
                    // Clearing the selection raises SelectionChanged again, which then finds no
                    // selected rows and keeps Next disabled.
                    DG_FEATURE_SELECTION.SelectedRows[0].Selected = false;
                }

            }// end else there are selected rows

        }// end DG_FEATURE_SELECTION_SelectionChanged


    }// end class SelectFeaturePage
}// end namespace WizControls
