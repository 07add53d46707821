using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using custom_exception;

namespace WizControls
{
    /// <summary>
    /// One page of a WizardForm. A page keeps the requests it hands to the page after it, builds
    /// that page, and tells the form which buttons it shows and allows.
    /// </summary>
    public class WizPage : UserControl
    {
        #region ExceptionHandler
        /// <summary>
        /// Builds the CCustomException a page throws for one of the wizard's errors.
        /// </summary>
        public static class ExceptionHandler
        {
            public static CCustomException CreateException(CCustomException.HRESULT errorID, string source, string method, string stackTrace)
            {
                return CCustomExceptionHandler.CreateException((uint)errorID, source, method, stackTrace);
            }
        }
        #endregion

        #region memberVariables
        private const string NON_REGION = "NON_REGION";
        // The size of WizardForm's page area.
        private static readonly Size PAGE_AREA_SIZE = new Size(461, 286);
        private readonly WizardForm sourceForm;
        private readonly string pageName;
        private readonly Hashtable requests = new Hashtable();
        #endregion

        public WizPage(WizardForm sourceForm, string pageName, Hashtable prevRequests)
        {
            this.sourceForm = sourceForm;
            this.pageName = pageName;
            // A page fills the form's page area. It has that size before the page adds its
            // controls, so right-anchored ones keep the width they were designed with.
            this.Size = PAGE_AREA_SIZE;
            this.Dock = DockStyle.Fill;
        }

        #region properties
        public string PageName
        {
            get { return pageName; }
        }

        public WizConst.ACTION_TYPE ActionType { get; set; }

        public WizConst.PAGE_PURPOSE PagePurpose { get; set; }

        /// <summary>
        /// What this page hands to the page after it.
        /// </summary>
        public Hashtable Requests
        {
            get { return requests; }
        }

        /// <summary>
        /// Set once the page after this one has processed this page's requests.
        /// </summary>
        public bool IsRequestProcessed { get; set; }

        /// <summary>
        /// The page processes the requests again each time it is shown by Continue or Back.
        /// </summary>
        public bool ShouldAlwaysRefresh { get; set; }

        /// <summary>
        /// The page is shown before it processes its requests.
        /// </summary>
        public bool LoadFirst { get; set; }
        #endregion

        #region requests
        public void MakeRequest(string key, object value)
        {
            requests[key] = value;
        }

        /// <summary>
        /// The request of that key; null for a null table or key.
        /// </summary>
        public static object GetRequest(Hashtable table, string key)
        {
            return (table == null || key == null) ? null : table[key];
        }
        #endregion

        #region overridables
        public virtual WizPage GenerateNextPage()
        {
            return null;
        }

        public virtual void ProcessRequest(Hashtable prevRequests)
        {
        }

        /// <summary>
        /// nextPageOverridden tells the form the page has already moved on by itself.
        /// </summary>
        public virtual void ProcessRequest(Hashtable prevRequests, out bool nextPageOverridden)
        {
            ProcessRequest(prevRequests);
            nextPageOverridden = false;
        }

        /// <summary>
        /// Makes the requests the next page reads, just before it processes them.
        /// </summary>
        public virtual void ForwardRequest()
        {
        }

        public virtual void ReloadPage(Hashtable prevRequests)
        {
        }

        public virtual bool IsLastPage()
        {
            return false;
        }

        public virtual bool AllowNextClick()
        {
            return true;
        }

        public virtual bool AllowBackClick()
        {
            return true;
        }

        public virtual bool AllowCancelClick()
        {
            return true;
        }

        public virtual bool HideNextButton()
        {
            return false;
        }

        public virtual bool HideBackButton()
        {
            return false;
        }

        public virtual bool HideCancelButton()
        {
            return false;
        }

        public virtual bool HideHelpButton()
        {
            return false;
        }

        public virtual string NextButtonLabel()
        {
            return GetResource("BUTTON_CONTINUE");
        }

        public virtual string BackButtonLabel()
        {
            return GetResource("BUTTON_BACK");
        }

        public virtual string CancelButtonLabel()
        {
            return GetResource("BUTTON_CANCEL");
        }
        #endregion

        #region parentFormHelpers
        public WizardForm GetParentWizardForm()
        {
            return sourceForm;
        }

        public string GetResource(string resourceName)
        {
            return sourceForm.GetResource(resourceName);
        }

        public string GetRegionCode()
        {
            return sourceForm.GetRegionCode();
        }

        public void GoToPage(string pageName, bool deletePagesAfter)
        {
            sourceForm.GoToPage(pageName, deletePagesAfter, false);
        }

        public void GoToNextPage(WizPage page)
        {
            sourceForm.GoToNextPage(page);
        }

        public void EnableNextButton()
        {
            sourceForm.EnableNextButton();
        }

        public void DisableNextButton()
        {
            sourceForm.DisableNextButton();
        }

        public void SetCursorToWait()
        {
            sourceForm.SetCursorToWait();
        }

        public void SetCursorToDefault()
        {
            sourceForm.SetCursorToDefault();
        }

        public void ShowWarningDialog(int exceptionNum)
        {
            sourceForm.ShowWarningDialog(exceptionNum);
        }
        #endregion

        /// <summary>
        /// The feature ID without its leading region: "XX_EBT_1123" gives "NON_REGION_EBT_1123".
        /// </summary>
        public string GetNonRegionFeatureID(string featureID)
        {
            int separator = featureID.IndexOf('_');
            return NON_REGION + featureID.Substring(separator);
        }
    }
}
