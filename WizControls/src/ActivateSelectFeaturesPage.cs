/*
 * Lets the user choose which licensed features to activate on one device. ProcessRequest reads the
 * serial number and IP address from earlier requests, queries license items for that serial
 * number, and fills the grid with one row per distinct product ID that begins with the region code
 * or "BANDIT" plus an underscore. Selecting rows rebuilds dictFeature and turns the Next button on
 * or off. ForwardRequest rechecks those product IDs and sends the serial number, IP address and
 * dictionary onward, and GenerateNextPage hands the request table to ActivatingDevicePage. RSN and
 * IP are set only in ProcessRequest, so it has to run before ForwardRequest.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using SfcLicenseManager;
using custom_exception;
using custom_message;
using resource_handler;
using constants;
using System.Diagnostics.CodeAnalysis;

namespace WizControls
{
    public class ActivateSelectFeaturesPage : WizPage
    {
        /// <summary>
        /// Serial number read from the SERIAL_NUM request; it is forwarded under the key RadioSN.
        /// </summary>
        private string RSN;
        private string IP;
        /// <summary>
        /// Maps activation ID to product ID for each currently selected row; it is rebuilt on every
        /// selection change and forwarded as ActivationDictionary.
        /// </summary>
        private Dictionary<string, string> dictFeature;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label CActivateFeature;
        private System.Windows.Forms.DataGridView DG_FEATURE_SELECTION;

        #region Constructors and Destructor

        public ActivateSelectFeaturesPage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "ACTIVATE_SELECT_FEATURES_PAGE", prevRequests)
        {
            InitializeComponent();
            this.Name = PageName;

            // Need to set this so that after a non-forward movement in a wizard flow,
            // we recover the derived class data with the Request table again
            this.ShouldAlwaysRefresh = true;

            this.dictFeature = new Dictionary<string, string>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public And Protected Methods

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override WizPage GenerateNextPage()
        {
            // The request table is passed on, and action type and purpose are copied, so the
            // activating page continues the same flow.
            WizPage nextPage = new ActivatingDevicePage(base.GetParentWizardForm(), base.Requests);
            nextPage.ActionType = base.ActionType;
            nextPage.PagePurpose = base.PagePurpose;

            return nextPage;
        }

        public override bool AllowNextClick()
        {
            bool allowNext = true;

            // Next stays disabled until at least one row is selected, the same rule the selection
            // handler applies to the button.
            if (this.DG_FEATURE_SELECTION.SelectedRows.Count <= 0)
            {
                allowNext = false;
            }

            return allowNext;
        }

        public override string NextButtonLabel()
        {
            return base.GetResource("BUTTON_ACTIVATE");
        }

        #endregion

        #region Class Specific Public Methods

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public override void ProcessRequest(Hashtable prevRequests)
        {
            // Both values are cast straight to string, so they must be strings or null in the
            // table.
            RSN = (string) WizPage.GetRequest(prevRequests, "SERIAL_NUM");
            IP = (string) WizPage.GetRequest(prevRequests, "IP_ADDRESS");
            this.IsRequestProcessed = false;

            // The two ID columns are hidden but still hold the values the selection handler and
            // FeatureExists read back by column name.
            this.DG_FEATURE_SELECTION.Columns.Clear();
            this.DG_FEATURE_SELECTION.Columns.Add("ActivationID", "ActivationID");
            this.DG_FEATURE_SELECTION.Columns["ActivationID"].Visible = false;
            this.DG_FEATURE_SELECTION.Columns.Add("ProductID", "ProductID");
            this.DG_FEATURE_SELECTION.Columns["ProductID"].Visible = false;
            this.DG_FEATURE_SELECTION.Columns.Add("FEATURE_NAME", base.GetResource("FEATURE_NAME"));

            // Get list of activations
            CLicenseManager licenseManager = new CLicenseManager();
            List<CLicenseItem> licenseItems;
            string regionCode = GetRegionCode();
            bool unknownProductIDPresent = false;

            // The serial number alone selects which license items come back.
            licenseManager.QueryTrusted(RSN, out licenseItems);

            foreach (CLicenseItem licenseItem in licenseItems)
            {
                // Check If the Product ID Is Unrecognized
                FieldInfo tagField = typeof(CCPTags).GetField(licenseItem.ProductID);
                if (tagField == null)
                {
                    unknownProductIDPresent = true;
                    continue;
                }

                // Region filter: if GetRegionCode returned "NA", then "NA_X" and "BANDIT_X" would
                // be listed while "EU_X" would be skipped without error.
                if (licenseItem.ProductID.StartsWith(regionCode + "_", StringComparison.Ordinal) ||
                    licenseItem.ProductID.StartsWith("Bandit".ToUpperInvariant() + "_", StringComparison.Ordinal))
                {
                    string nonRegionFeatureID = this.GetNonRegionFeatureID(licenseItem.ProductID);

                    string ProductName = this.GetResource(nonRegionFeatureID);

                    // Only the first item for each product ID gets a row, so a later item with the
                    // same product ID but another activation ID is dropped.
                    if (!this.FeatureExists(licenseItem.ProductID))
                    {
                        this.DG_FEATURE_SELECTION.Rows.Add(new string[] { licenseItem.ActivationId, licenseItem.ProductID, ProductName });
                    }
                }
            }

            // The unrecognized-tag error is checked before the empty-grid error, so it wins when
            // both apply, even if some rows were added.
            if (unknownProductIDPresent)
            {
                CCustomException exception = ExceptionHandler.CreateException(CCustomException.HRESULT.CP_E_UNHANDLED_TAG,
                                                                this.GetType().ToString(), "ProcessRequest",
                                                                Environment.StackTrace);
                throw exception;
            }

            if (this.DG_FEATURE_SELECTION.Rows.Count <= 0)
            {
                CCustomException exception = ExceptionHandler.CreateException(CCustomException.HRESULT.CP_E_NO_QUALIFIED_LICENSE,
                                                                this.GetType().ToString(), "ProcessRQ",
                                                                Environment.StackTrace);
                throw exception;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override void ForwardRequest()
        {
            string regionCode = this.GetRegionCode();
            MakeRequest("RadioSN", RSN);
            MakeRequest("IP_ADDRESS", IP);

            // Selected product IDs are checked again against the same prefixes; one failure throws
            // before ActivationDictionary is sent, although RadioSN and IP_ADDRESS have already
            // been passed to MakeRequest.
            foreach (string productID in dictFeature.Values)
            {
                if (!(productID.StartsWith(regionCode + "_", StringComparison.Ordinal) ||
                      productID.StartsWith("Bandit".ToUpperInvariant() + "_", StringComparison.Ordinal)))
                {
                    CCustomException exception = ExceptionHandler.CreateException(CCustomException.HRESULT.CP_E_UNAUTHORIZED,
                                                                    this.GetType().ToString(), "ForwardRequest",
                                                                    Environment.StackTrace);
                    throw exception;
                }
            }

            MakeRequest("ActivationDictionary", dictFeature);
        }

        #endregion

        private void DG_FEATURE_SELECTION_SelectionChanged(object sender, EventArgs e)
        {
            // Clearing first keeps deselected rows out of the dictionary. Dictionary.Add throws if
            // two selected rows share an activation ID.
            dictFeature.Clear();

            foreach (DataGridViewRow dgvr in this.DG_FEATURE_SELECTION.SelectedRows)
            {
                string activationID = dgvr.Cells["ActivationID"].Value.ToString();
                string productID = dgvr.Cells["ProductID"].Value.ToString();
                dictFeature.Add(activationID, productID);
            }

            if (DG_FEATURE_SELECTION.SelectedRows.Count <= 0)
            {
                this.DisableNextButton();
                return;
            }

            this.EnableNextButton();
        }

        private bool FeatureExists(string productIDParam)
        {
            bool exists = false;

            // Linear scan that stops at the first row whose ProductID cell matches by ordinal
            // string equality.
            for (int i = 0; !exists && i < this.DG_FEATURE_SELECTION.Rows.Count; ++i)
            {
                if (this.DG_FEATURE_SELECTION.Rows[i].Cells["ProductID"].Value.ToString() == productIDParam)
                {
                    exists = true;
                }
            }

            return exists;
        }

        #region Component Designer generated code

        /// <summary>
        /// Sets up a read-only, full-row-select grid that users cannot add rows to or delete rows
        /// from, and wires the selection handler; the title text is fixed here rather than taken
        /// from resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.CActivateFeature = new System.Windows.Forms.Label();
            this.DG_FEATURE_SELECTION = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.DG_FEATURE_SELECTION)).BeginInit();
            this.SuspendLayout();
            // 
            // CActivateFeature
            // 
            this.CActivateFeature.AutoSize = true;
            this.CActivateFeature.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CActivateFeature.ForeColor = System.Drawing.Color.Gray;
            this.CActivateFeature.Location = new System.Drawing.Point(0, 0);
            this.CActivateFeature.Name = "CActivateFeature";
            this.CActivateFeature.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CActivateFeature.Size = new System.Drawing.Size(167, 45);
            this.CActivateFeature.TabIndex = 5;
            this.CActivateFeature.Text = "Select Features";
            // 
            // DG_FEATURE_SELECTION
            // 
            this.DG_FEATURE_SELECTION.AllowUserToAddRows = false;
            this.DG_FEATURE_SELECTION.AllowUserToDeleteRows = false;
            this.DG_FEATURE_SELECTION.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DG_FEATURE_SELECTION.BackgroundColor = System.Drawing.Color.White;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            headerStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            headerStyle.SelectionBackColor = System.Drawing.Color.LightBlue;
            headerStyle.SelectionForeColor = System.Drawing.Color.Black;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DG_FEATURE_SELECTION.ColumnHeadersDefaultCellStyle = headerStyle;
            this.DG_FEATURE_SELECTION.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DG_FEATURE_SELECTION.GridColor = System.Drawing.Color.Gray;
            this.DG_FEATURE_SELECTION.Location = new System.Drawing.Point(27, 83);
            this.DG_FEATURE_SELECTION.Name = "DG_FEATURE_SELECTION";
            this.DG_FEATURE_SELECTION.ReadOnly = true;
            this.DG_FEATURE_SELECTION.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = System.Drawing.Color.Gainsboro;
            rowHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DG_FEATURE_SELECTION.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.DG_FEATURE_SELECTION.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DG_FEATURE_SELECTION.Size = new System.Drawing.Size(404, 141);
            this.DG_FEATURE_SELECTION.TabIndex = 11;
            this.DG_FEATURE_SELECTION.SelectionChanged += new System.EventHandler(this.DG_FEATURE_SELECTION_SelectionChanged);
            // 
            // ActivateSelectFeaturesPage
            // 
            this.Controls.Add(this.DG_FEATURE_SELECTION);
            this.Controls.Add(this.CActivateFeature);
            this.Name = "ActivateSelectFeaturesPage";
            ((System.ComponentModel.ISupportInitialize)(this.DG_FEATURE_SELECTION)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
