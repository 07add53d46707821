/*
 * Shows the features of an entitlement in a grid and passes the chosen feature on to a registering
 * page. ProcessRequest reads the "EntitlementID" request, asks the license manager for its feature
 * items, and adds a row for each item whose product name matches a field on CCPTags. If nothing is
 * returned or any name fails to match, it sends the wizard back to "APPEID_PAGE" and throws.
 * Selecting a row runs the SelectionChanged handler, which rebuilds a feature item from the row's
 * cells and stores it under "FEATURE_LIST". The EID field links ProcessRequest to ForwardRequest,
 * so an ID must have been processed before it is forwarded.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization ;
using constants;

namespace WizControls
{
    /// <summary>
    /// Wizard page that lists the features of one entitlement and lets the user pick a single row
    /// to register.
    /// </summary>
    public class AppSelectFeaturePage : WizPage
    {
        /// <summary>
        /// Disposed only when non-null; nothing in this class adds to it, so it stays null unless
        /// the base class or designer code sets it.
        /// </summary>
        IContainer components = null;
        Label CRegisterFeature;
        DataGridView DG_FEATURE_SELECTION;
        /// <summary>
        /// Set only when ProcessRequest receives a non-null entitlement ID, and read by
        /// ForwardRequest; it stays null until then.
        /// </summary>
        string EID;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the label and a read-only, single-select, full-row grid with no user-added or
        /// deleted rows, and wires SelectionChanged. No columns are defined here; ProcessRequest
        /// adds them each time it runs.
        /// </summary>
        void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.CRegisterFeature = new System.Windows.Forms.Label();
            this.DG_FEATURE_SELECTION = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.DG_FEATURE_SELECTION)).BeginInit();
            this.SuspendLayout();
            // 
            // CRegisterFeature
            // 
            this.CRegisterFeature.AutoSize = true;
            this.CRegisterFeature.Font = new Font("Arial Unicode MS", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.CRegisterFeature.ForeColor = Color.Gray;
            this.CRegisterFeature.Location = new Point(0, 0);
            this.CRegisterFeature.Name = "CRegisterFeature";
            this.CRegisterFeature.Padding = new Padding(20, 20, 0, 0);
            this.CRegisterFeature.Size = new Size(157, 45);
            this.CRegisterFeature.TabIndex = 4;
            this.CRegisterFeature.Text = "Select Feature";
            // 
            // DG_FEATURE_SELECTION
            // 
            this.DG_FEATURE_SELECTION.AllowUserToAddRows = false;
            this.DG_FEATURE_SELECTION.AllowUserToDeleteRows = false;
            this.DG_FEATURE_SELECTION.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DG_FEATURE_SELECTION.BackgroundColor = Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.WhiteSmoke;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle1.SelectionBackColor = Color.LightBlue;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DG_FEATURE_SELECTION.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DG_FEATURE_SELECTION.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DG_FEATURE_SELECTION.GridColor = Color.Gray;
            this.DG_FEATURE_SELECTION.Location = new Point(0, 83);
            this.DG_FEATURE_SELECTION.MultiSelect = false;
            this.DG_FEATURE_SELECTION.Name = "DG_FEATURE_SELECTION";
            this.DG_FEATURE_SELECTION.ReadOnly = true;
            this.DG_FEATURE_SELECTION.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.Gainsboro;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DG_FEATURE_SELECTION.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DG_FEATURE_SELECTION.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DG_FEATURE_SELECTION.Size = new Size(461, 141);
            this.DG_FEATURE_SELECTION.TabIndex = 10;
            this.DG_FEATURE_SELECTION.SelectionChanged += new System.EventHandler(this.DG_FEATURE_SELECTION_SelectionChanged);
            // 
            // AppSelectFeaturePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.DG_FEATURE_SELECTION);
            this.Controls.Add(this.CRegisterFeature);
            this.Name = "AppSelectFeaturePage";
            ((System.ComponentModel.ISupportInitialize)(this.DG_FEATURE_SELECTION)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Registers the page with the base class as "APPSELECT_FEATURE_PAGE" and turns on the base
        /// refresh flag.
        /// </summary>
        public AppSelectFeaturePage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "APPSELECT_FEATURE_PAGE", prevRequests)
        {
            InitializeComponent();
            // Runs after InitializeComponent, which sets Name to "AppSelectFeaturePage", so the
            // control ends up named with the page name instead.
            this.Name = PageName;
            ShouldAlwaysRefresh = true;

            return;
        }

        /// <summary>
        /// Only the REGISTER action produces a next page; any other action type, including
        /// VIEW_REGISTERED, reaches the WIZ_MAJOR_ERROR throw.
        /// </summary>
        public override WizPage GenerateNextPage()
        {
            WizPage nextPage;

            if (ActionType == WizConst.ACTION_TYPE.REGISTER)
            {
                nextPage = new AppRegistering(GetParentWizardForm(), Requests);
            }
            else
            {
                custom_exception.CCustomException newEx =
                    ExceptionHandler.CreateException(custom_exception.CCustomException.HRESULT.WIZ_MAJOR_ERROR,
                                                     this.GetType().ToString(),
                                                     "GenerateNextPage",
                                                     Environment.StackTrace);
                throw newEx;
            }

            // Carries the current action and purpose to the new page so it continues the same
            // flow.
            nextPage.ActionType = ActionType;
            nextPage.PagePurpose = PagePurpose;

            return nextPage;
        }

        public override void ForwardRequest()
        {
            // Publishes the stored entitlement ID for later pages under the same key this page
            // reads in ProcessRequest.
            MakeRequest("EntitlementID", EID);
        }

        /// <summary>
        /// Rebuilds the grid from the entitlement ID passed forward; if no ID arrives, the grid and
        /// EID keep their previous contents.
        /// </summary>
        public override void ProcessRequest(Hashtable prevRequests)
        {
            string entitlementId = 
                (string)GetRequest(prevRequests, "EntitlementID");

            List<String> featureFilterList = 
                (List<String>)GetRequest(prevRequests, "FEATURE_FILTER_LIST");

            // Cleared at the start of every pass; the selection handler clears it again whenever a
            // row is accepted.
            IsRequestProcessed = false;

            if (entitlementId != null)
            {
                EID = entitlementId;

                // A new license manager is created on each call, so no feature data is cached
                // between refreshes.
                SfcLicenseManager.CLicenseManager licenseMgr =
                    new SfcLicenseManager.CLicenseManager();
                List<SfcLicenseManager.CFeatureItem> fResult;
                bool atLeastOneMatched = false;
                bool exceptionFound = false;

                try
                {
                    string strRegionCode = GetRegionCode();
                    
                    // Fills fResult through the out parameter; the count check and the row loop
                    // below both read it.
                    licenseMgr.RetrieveFeatureInfo(EID, out fResult);

                    // Columns are cleared and re-added on every call so a refresh never duplicates
                    // them; the selection handler reads cells by these column names.
                    DG_FEATURE_SELECTION.Columns.Clear();
                    // Column 0 holds the activation ID; it is hidden, but the selection handler
                    // still reads it by name.
                    DG_FEATURE_SELECTION.Columns.Add("ActivationID", "ActivationID");
                    DG_FEATURE_SELECTION.Columns[0].Visible = false;

                    DG_FEATURE_SELECTION.Columns.Add("FEATURE_NAME", GetResource("FEATURE_NAME"));
                    DG_FEATURE_SELECTION.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    // Keeps the feature name at half the grid width or more, e.g. 461 / 2 = 230
                    // pixels for the designer size.
                    DG_FEATURE_SELECTION.Columns[1].MinimumWidth = DG_FEATURE_SELECTION.Width / 2;

                    // NUMBER_AVAILABLE is parsed as an integer in the selection handler to decide
                    // whether Next can be enabled.
                    DG_FEATURE_SELECTION.Columns.Add("NUMBER_AVAILABLE", GetResource("NUMBER_AVAILABLE"));

                    DG_FEATURE_SELECTION.Columns.Add("NUMBER_ORDERED", GetResource("NUMBER_ORDERED"));

                    // Hidden column holding the raw product name, so the selection handler can
                    // rebuild the feature item without another lookup.
                    DG_FEATURE_SELECTION.Columns.Add("PRODUCT_NAME", "PRODUCT_NAME");
                    DG_FEATURE_SELECTION.Columns[4].Visible = false;

                    
                    // An entitlement with no features sends the user back to the entitlement page
                    // before the error propagates.
                    if (fResult.Count <= 0)
                    {
                        custom_exception.CCustomException newEx =
                            ExceptionHandler.CreateException(custom_exception.CCustomException.HRESULT.WIZ_LICENSE_DELISTED,
                                                             this.GetType().ToString(),
                                                             "ProcessRequest",
                                                             Environment.StackTrace);
                        GoToPage("APPEID_PAGE", true);
                        throw newEx;
                    }

                    bool unregisterOnceApplied = false;

                    // Each item is handled separately: matching items become rows, and
                    // non-matching ones only set the flag and are skipped.
                    foreach (SfcLicenseManager.CFeatureItem fItem in fResult)
                    {
                        // Only products named as a field on CCPTags get a row; any other product
                        // flags the whole result as a mismatch once the loop ends.
                        FieldInfo matchedField = typeof(constants.CCPTags).GetField(fItem.ProductName);

                        if (matchedField == null)
                        {
                            exceptionFound = true;
                            continue;
                        }

                        // The product name is turned into a resource key for the visible name,
                        // while the unchanged name goes into the hidden PRODUCT_NAME column.
                        string nonRegionFNameID = GetNonRegionFeatureID(fItem.ProductName);

                        // Values must follow the Columns.Add order above: activation ID, display
                        // name, available, ordered, product name. Five values fill columns 0 to 4.
                        DG_FEATURE_SELECTION.Rows.Add(
                            fItem.ActivationId, 
                            GetResource(nonRegionFNameID), 
                            fItem.NumAvailable, 
                            fItem.NumTotalOrdered, 
                            fItem.ProductName);

                    }


                    // The mismatch is reported only after every matching row has been added, so
                    // partial rows may be visible when the error is raised.
                    if (exceptionFound == true)
                    {
                        custom_exception.CCustomException newEx =
                            ExceptionHandler.CreateException(custom_exception.CCustomException.HRESULT.WIZ_FEATURE_NOT_MATCH_TAGS,
                                                             this.GetType().ToString(),
                                                             "ProcessRequest",
                                                             Environment.StackTrace);
                        GoToPage("APPEID_PAGE", true);
                        throw newEx;
                    }



                    // atLeastOneMatched and unregisterOnceApplied are never set to true here, so
                    // these two branches do not run.
                    if (atLeastOneMatched == true)
                    {
                        custom_exception.CCustomException newEx =
                            ExceptionHandler.CreateException(custom_exception.CCustomException.HRESULT.WIZ_INVALID_FEATURE,
                                                             this.GetType().ToString(),
                                                             "ProcessRequest",
                                                             Environment.StackTrace);
                        GoToPage("APPEID_PAGE", true);
                        throw newEx;
                    }


                    if (unregisterOnceApplied == true)
                    {
                        custom_exception.CCustomException newEx =
                            ExceptionHandler.CreateException(custom_exception.CCustomException.HRESULT.WIZ_UNREG_ALLOWED,
                                                             this.GetType().ToString(),
                                                             "ProcessRequest",
                                                             Environment.StackTrace);
                        if (DG_FEATURE_SELECTION.RowCount <= 0)
                        {
                            GoToPage("APPEID_PAGE", true);
                        }
                        throw newEx;
                    }

                    // Reached only if every returned item was skipped, which the mismatch check
                    // above already handles; kept as a final guard on an empty grid.
                    if (DG_FEATURE_SELECTION.RowCount <= 0)
                    {
                        custom_exception.CCustomException newEx =
                            ExceptionHandler.CreateException(custom_exception.CCustomException.HRESULT.WIZ_LICENSE_DELISTED,
                                                             this.GetType().ToString(),
                                                             "ProcessRequest",
                                                             Environment.StackTrace);
                        GoToPage("APPEID_PAGE", true);
                        throw newEx;
                    }

                }
                catch (custom_exception.CCustomException ex)
                {
                    // Both catch blocks hand the exception on to the caller, so every error raised
                    // above reaches whoever called ProcessRequest.
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Reads the hidden columns by name, so they must exist before any row can be selected.
        /// </summary>
        private void DG_FEATURE_SELECTION_SelectionChanged(object sender, EventArgs e)
        {
            // An empty selection, for example after a rejected row is deselected, always leaves
            // Next disabled.
            if (DG_FEATURE_SELECTION.SelectedRows.Count <= 0)
            {
                DisableNextButton();
            }
            else
            {
                LinkedList<SfcLicenseManager.CFeatureItem> selectedFeatures =
                    new LinkedList<SfcLicenseManager.CFeatureItem>();

                // MultiSelect is off in InitializeComponent, so this loop sees at most one row.
                foreach (DataGridViewRow selRow in DG_FEATURE_SELECTION.SelectedRows)
                {
                    // The cells are read back as strings in the form Rows.Add stored them, so the
                    // counts are re-parsed below.
                    string selAID = selRow.Cells["ActivationID"].Value.ToString();
                    string selPName = selRow.Cells["PRODUCT_NAME"].Value.ToString();
                    string selNA = selRow.Cells["NUMBER_AVAILABLE"].Value.ToString();
                    string selNO = selRow.Cells["NUMBER_ORDERED"].Value.ToString();

                    // Defaults to zero so that a count which cannot be parsed is handled like an
                    // empty one.
                    int numAvailable = 0;

                    try
                    {
                        // A non-numeric available count is treated as zero, which blocks the row
                        // unless the action is viewing registrations.
                        numAvailable = Convert.ToInt32(selNA, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        numAvailable = 0;
                    }

                    // Registering needs at least one free activation; viewing registered devices
                    // also accepts zero available.
                    if ((numAvailable > 0) ||
                        ((ActionType == WizConst.ACTION_TYPE.VIEW_REGISTERED) &&
                         (numAvailable >= 0)))
                    {

                        // Reached for a count such as "2" under any action, or "0" under
                        // VIEW_REGISTERED; "-1" fails both tests and goes to the else branch.
                        EnableNextButton();

                        // The item is rebuilt from the row's cells; the two counts stay in the
                        // string form read above, not the parsed integer.
                        SfcLicenseManager.CFeatureItem fItem = new SfcLicenseManager.CFeatureItem();

                        fItem.ActivationId = selAID;
                        fItem.ProductName = selPName;
                        fItem.NumAvailable = selNA;
                        fItem.NumTotalOrdered = selNO;

                        selectedFeatures.AddLast(fItem);

                        // A new accepted selection marks the request as not yet processed.
                        IsRequestProcessed = false;
                    }
                    else
                    {
                        DisableNextButton();
                        // Deselecting a row with nothing available makes SelectedRows empty, so
                        // Next stays disabled.
                        selRow.Selected = false;
                    }
                }

                // FEATURE_LIST is only updated when a row passed the check; a rejected click
                // leaves the earlier request in place.
                if (selectedFeatures.Count > 0)
                {
                    // Stores a one-item list for the next page; the key differs from the one
                    // ForwardRequest uses, so both values are passed on.
                    MakeRequest("FEATURE_LIST", selectedFeatures);
                }
            }
        }

        /// <summary>
        /// Checks only that a row is selected; availability is enforced by the selection handler,
        /// which deselects rows that fail its test.
        /// </summary>
        public override bool AllowNextClick()
        {
            return RegisterButtonAllowedNow();
        }

        /// <summary>
        /// The Next button is labeled from the BUTTON_REGISTER resource, whatever the action type.
        /// </summary>
        public override string NextButtonLabel()
        {
            string nextLabel = GetResource("BUTTON_REGISTER");

            return nextLabel;
        }

        /// <summary>
        /// Returns true exactly when one or more rows are selected, which with single select means
        /// one.
        /// </summary>
        private bool RegisterButtonAllowedNow()
        {
            if (DG_FEATURE_SELECTION.SelectedRows.Count <= 0)
                return false;
            else
                return true;
        }
    }
}
