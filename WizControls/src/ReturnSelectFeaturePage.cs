using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using constants;
using custom_exception;
using resource_handler;
using SfcLicenseManager;
using SFCResourceIDs;

namespace WizControls
{
    /// <summary>
    /// This is the page where user selects the feature to be returned
    /// </summary>
    public class ReturnSelectFeaturePage : WizPage
    {
        //private variables used
        #region private variables
        //list of license items (1 license key contains 1 license item)
        private List<CLicenseItem> displayItems;
        /// <summary>
        /// Serial number and IP address come from the previous page in ProcessRequest and are
        /// forwarded unchanged in ForwardRequest.
        /// </summary>
        private String RSN = null;
        private String IP = null;
        /// <summary>
        /// Set only by the list selection handler; ForwardRequest depends on a selection having
        /// been made first, which AllowNextClick enforces.
        /// </summary>
        private CLicenseItem selectedItem;
        #endregion

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label CReturnFeature;
        private System.Windows.Forms.Label LBL_FEATURE_RETURN_INFO;
        private System.Windows.Forms.ListBox LV_FEATURE_SELECTION;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sourceForm"></param>
        public ReturnSelectFeaturePage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "RETURN_SELECT_FEATURE_PAGE", prevRequests)
        {
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            this.Name = PageName;

            //intialize data structures
            displayItems = new List<CLicenseItem>();
        }

        /// <summary>
        /// Override base class, to return an instance of the next page
        /// </summary>
        /// <returns></returns>
        public override WizPage GenerateNextPage()
        {
            // The next page shares this page's Requests table, so values added through MakeRequest
            // here reach it.
            WizPage nextPage = new ReturningFeaturesPage(GetParentWizardForm(), Requests);
            nextPage.ActionType = ActionType; //need to pass this on
            nextPage.PagePurpose = PagePurpose;
            return nextPage;
        }

        public override Boolean AllowNextClick()
        {
            Boolean allowNext = true;

            // Next stays disabled until a feature is selected, so selectedItem is set before
            // ForwardRequest runs.
            if (LV_FEATURE_SELECTION.SelectedItems.Count <= 0)
            {
                allowNext = false;
            }

            return allowNext;
        }

        public override void ForwardRequest()
        {
            String regionCode = GetRegionCode();

            // Serial and IP are forwarded before the product check, so they are already in the
            // request table even when the check throws.
            MakeRequest("RadioSN", RSN);
            MakeRequest("IP_ADDRESS", IP);

            //This is just to make sure selected front panel ID is from current license's region code.
            if (!selectedItem.ProductID.StartsWith(regionCode + "_", StringComparison.Ordinal) && !(selectedItem.ProductID.StartsWith(("Bandit".ToUpperInvariant() + "_"), StringComparison.Ordinal)))
            {
                // A product ID must start with the current region code or "BANDIT" plus an
                // underscore; any other prefix aborts the return.
                CCustomException exception = ExceptionHandler.CreateException(
                          (CCustomException.HRESULT)SFCRESOURCEIDS.INVALID_SELECTED_PRODUCT_ID_FOR_RETURN_ERROR,
                          this.GetType().ToString(),
                          "ForwardRequest",
                          Environment.StackTrace);
                throw exception;
            }

            // The chosen license item is forwarded only after it passes the prefix check.
            MakeRequest("CLicenseItem", selectedItem);
        }


        /// <summary>
        /// Get some data/info from the previous pages through Requests
        /// </summary>
        /// <param name="prevRequests"></param>
        public override void ProcessRequest(Hashtable prevRequests)
        {
            RSN = (String)GetRequest(prevRequests, "SERIAL_NUM");
            IP = (String)GetRequest(prevRequests, "IP_ADDRESS");
            // Marked unprocessed so the base page processes this request again on the next visit.
            IsRequestProcessed = false;

            String filterID = (String)GetRequest(prevRequests, "EntitlementID");
            String regionCode = GetRegionCode();
            Boolean invalidItemFound = false;

            //get the list of license items for the SN and list of feature items for the filter id.
            List<CLicenseItem> licItems;
            List<CFeatureItem> featItems;
            CLicenseManager licManager = new CLicenseManager();
            // Feature items are looked up by the entered entitlement ID, and license items by the
            // device serial number.
            licManager.RetrieveFeatureInfo(filterID, out featItems);
            licManager.QueryTrusted(RSN, out licItems);

            //Filter item list and fill display list.
            GetDisplayList(licItems, featItems);

            //populate the feature list, cleared first so processing the page again adds no rows twice
            LV_FEATURE_SELECTION.Items.Clear();
            foreach (CLicenseItem item in displayItems.ToArray())
            {
                // Each product ID must match a field name on CCPTags; if any item has no match,
                // the page throws once the whole list has been scanned.
                FieldInfo fi = typeof(CCPTags).GetField(item.ProductID);
                if (fi == null)
                {
                    invalidItemFound = true;
                }
                else if (item.ProductID.StartsWith(regionCode + "_", StringComparison.Ordinal) || item.ProductID.StartsWith(("Bandit".ToUpperInvariant() + "_"), StringComparison.Ordinal))
                {
                    //This is just for implementing application feature as MDM is not using front panel ID and referring to file name.
                    String tag = GetNonRegionFeatureID(item.ProductID);
                    LV_FEATURE_SELECTION.Items.Add(GetResource(tag));
                }
                else
                {
                    // An item with another region's prefix gets no row, so it leaves displayItems
                    // too and a row index stays the index of its item.
                    displayItems.Remove(item);
                }
            }

            if (invalidItemFound == true)
            {
                CCustomException exception = ExceptionHandler.CreateException(
                           (CCustomException.HRESULT)SFCRESOURCEIDS.INVALID_PRODUCT_ID_FOUND_WHILE_USING_LICENSE_ITEM,
                           this.GetType().ToString(),
                           "ProcessRequest",
                           Environment.StackTrace);
                throw exception;
            }

            // An empty list means nothing can be returned, so the page throws instead of showing
            // an empty selection.
            if (LV_FEATURE_SELECTION.Items.Count <= 0)
            {
                CCustomException exception = ExceptionHandler.CreateException(
                           (CCustomException.HRESULT)SFCRESOURCEIDS.NO_RETURNABLE_FEATURE_FOUND,
                           this.GetType().ToString(),
                           "ProcessRQ",
                           Environment.StackTrace);
                throw exception;
            }
        }

        /// <summary>
        /// Keeps the license items whose ActivationId matches some feature item. A license item
        /// that matches two feature items is added twice.
        /// </summary>
        private void GetDisplayList(List<CLicenseItem> licItems, List<CFeatureItem> featItems)
        {
            // Cleared first so that processing the page again does not append duplicates.
            displayItems.Clear();
            //fill display items using license and feature data.
            foreach (CLicenseItem licItem in licItems)
            {
                foreach (CFeatureItem featItem in featItems)
                {
                    if (licItem.ActivationId.Equals(featItem.ActivationId))
                    {
                        displayItems.Add(licItem);
                    }
                }
            }
        }

        /// <summary>
        /// Override base property to define what text label the Next button has.
        /// This is called after the page has been made the current active page
        /// </summary>
        /// <returns></returns>
        public override String NextButtonLabel()
        {
            //have to get the resource from framework
            return GetResource("BUTTON_RETURN");
        }

        #region event handlers
        private void LV_FEATURE_SELECTION_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LV_FEATURE_SELECTION.SelectedItems.Count <= 0)
            {
                DisableNextButton();
                return;
            }
            // The selected index is used directly as an index into displayItems, which relies on
            // the list and displayItems being in the same order.
            int index = LV_FEATURE_SELECTION.SelectedIndex;
            selectedItem = displayItems[index];
            
            EnableNextButton();
        }
        #endregion
        
		#region Component Designer generated code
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.CReturnFeature = new System.Windows.Forms.Label();
            this.LV_FEATURE_SELECTION = new System.Windows.Forms.ListBox();
            this.LBL_FEATURE_RETURN_INFO = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CReturnFeature
            // 
            this.CReturnFeature.AutoSize = true;
            this.CReturnFeature.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CReturnFeature.ForeColor = System.Drawing.Color.Gray;
            this.CReturnFeature.Location = new System.Drawing.Point(0, 0);
            this.CReturnFeature.Name = "CReturnFeature";
            this.CReturnFeature.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CReturnFeature.Size = new System.Drawing.Size(157, 45);
            this.CReturnFeature.TabIndex = 6;
            this.CReturnFeature.Text = "Select Feature";
            // 
            // LV_FEATURE_SELECTION
            // 
            this.LV_FEATURE_SELECTION.FormattingEnabled = true;
            this.LV_FEATURE_SELECTION.Location = new System.Drawing.Point(23, 100);
            this.LV_FEATURE_SELECTION.Name = "LV_FEATURE_SELECTION";
            this.LV_FEATURE_SELECTION.Size = new System.Drawing.Size(409, 121);
            this.LV_FEATURE_SELECTION.TabIndex = 23;
            this.LV_FEATURE_SELECTION.SelectedIndexChanged += LV_FEATURE_SELECTION_SelectedIndexChanged;

            // 
            // LBL_FEATURE_RETURN_INFO
            // 
            this.LBL_FEATURE_RETURN_INFO.Location = new System.Drawing.Point(23, 55);
            this.LBL_FEATURE_RETURN_INFO.Name = "LBL_FEATURE_RETURN_INFO";
            this.LBL_FEATURE_RETURN_INFO.Size = new System.Drawing.Size(343, 42);
            this.LBL_FEATURE_RETURN_INFO.TabIndex = 24;
            this.LBL_FEATURE_RETURN_INFO.Text = "Features which are greyed out are not Returnable on this PC.  " + 
                "Returning a feature disables its operation on the device!";
            // 
            // ReturnSelectFeaturePage
            // 
            this.Controls.Add(this.LBL_FEATURE_RETURN_INFO);
            this.Controls.Add(this.LV_FEATURE_SELECTION);
            this.Controls.Add(this.CReturnFeature);
            this.Name = "ReturnSelectFeaturePage";
            this.Size = new System.Drawing.Size(461, 248);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
