/*
 * ProcessRequest reads the RadioSN, IP_ADDRESS and ActivationDictionary requests and shows a begin
 * status. It hands all three to the form's EnableFeature and then shows a finish status. It moves
 * on through GoToNextPage, which gets ActivationCompletePage from GenerateNextPage, and reports
 * nextPageOverridden as true so the form does not move on a second time. On any exception it goes
 * back to CONNECTED_DEVICES_PAGE, dropping the pages after it, and throws again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using custom_exception;

namespace WizControls
{
    /// <summary>
    /// Shown while the host enables the selected features on the device. It starts by itself on
    /// arrival, since every button is hidden, and moves on to ActivationCompletePage.
    /// </summary>
    public class ActivatingDevicePage : WizPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label CActivateProgress;
        private System.Windows.Forms.Label LBL_STATUS_ACTIVATE;

        public ActivatingDevicePage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "ACTIVATING_DEVICE_PAGE", prevRequests)
        {
            InitializeComponent();
            this.Name = PageName;
            // LoadFirst shows the page before it processes its requests, so the status label is on
            // screen while EnableFeature runs.
            this.LoadFirst = true;
        }

        public override WizPage GenerateNextPage()
        {
            WizPage nextPage = new ActivationCompletePage(GetParentWizardForm(), Requests);
            // The completion page keeps this page's ActionType and PagePurpose, so it stays in the
            // same flow.
            nextPage.ActionType = ActionType;
            nextPage.PagePurpose = PagePurpose;

            return nextPage;
        }

        public override bool HideBackButton()
        {
            return true;
        }

        public override bool HideNextButton()
        {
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

        public override void ProcessRequest(Hashtable prevRequests)
        {
            // The one-argument form discards whether the page moved on by itself.
            bool dummy;
            ProcessRequest(prevRequests, out dummy);
        }

        /// <summary>
        /// Hands the device and the selected features to the host, then moves on by itself. On an
        /// error the wizard goes back to the connected devices and the error is thrown on.
        /// </summary>
        public override void ProcessRequest(Hashtable prevRequests, out bool nextPageOverridden)
        {
            nextPageOverridden = false;
            try
            {
                string radioSN = (string)GetRequest(prevRequests, "RadioSN");
                string ipAddress = (string)GetRequest(prevRequests, "IP_ADDRESS");
                Dictionary<string, string> features = (Dictionary<string, string>)GetRequest(prevRequests, "ActivationDictionary");

                this.LBL_STATUS_ACTIVATE.Text = GetResource("Lbl_ActiveBegin");
                // Update repaints now, so "Lbl_ActiveBegin" shows before EnableFeature holds the
                // UI thread.
                this.Update();
                GetParentWizardForm().EnableFeature(ipAddress, radioSN, features);
                this.LBL_STATUS_ACTIVATE.Text = GetResource("Lbl_ActiveFinish");

                GoToNextPage(this);
                nextPageOverridden = true;
            }
            catch (CCustomException e)
            {
                GoToPage("CONNECTED_DEVICES_PAGE", true);
                throw e;
            }
            catch (Exception e)
            {
                GoToPage("CONNECTED_DEVICES_PAGE", true);
                // An exception without an error ID gets CUSTOM_GENERAL_FATAL's number and "| " put
                // before its Source. For example, a Source of "mscorlib" becomes that number, then
                // "| ", then "mscorlib".
                if (!CCustomException.CheckErrorIDExsists(e))
                {
                    e.Source = ((uint)CCustomException.HRESULT.CUSTOM_GENERAL_FATAL).ToString(CultureInfo.InvariantCulture) + "| " + e.Source;
                }
                CCustomException.Rethrow(e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.CActivateProgress = new System.Windows.Forms.Label();
            this.LBL_STATUS_ACTIVATE = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CActivateProgress
            // 
            this.CActivateProgress.AutoSize = true;
            this.CActivateProgress.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CActivateProgress.ForeColor = System.Drawing.Color.Gray;
            this.CActivateProgress.Location = new System.Drawing.Point(0, 0);
            this.CActivateProgress.Name = "CActivateProgress";
            this.CActivateProgress.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CActivateProgress.Size = new System.Drawing.Size(199, 45);
            this.CActivateProgress.TabIndex = 0;
            // 
            // LBL_STATUS_ACTIVATE
            // 
            this.LBL_STATUS_ACTIVATE.AutoSize = true;
            this.LBL_STATUS_ACTIVATE.Location = new System.Drawing.Point(23, 99);
            this.LBL_STATUS_ACTIVATE.Name = "LBL_STATUS_ACTIVATE";
            this.LBL_STATUS_ACTIVATE.Size = new System.Drawing.Size(75, 16);
            this.LBL_STATUS_ACTIVATE.TabIndex = 1;
            // 
            // ActivatingDevicePage
            // 
            this.Controls.Add(this.LBL_STATUS_ACTIVATE);
            this.Controls.Add(this.CActivateProgress);
            this.Name = "ACTIVATING_DEVICE_PAGE";
            this.Size = new System.Drawing.Size(461, 248);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
