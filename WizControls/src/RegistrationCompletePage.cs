/*
 * Final confirmation page with no successor. Cancel is hidden, and the Back and Next buttons take
 * their labels from the BUTTON_MORE and BUTTON_CLOSE resources.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace WizControls
{
    public partial class RegistrationCompletePage : WizPage
    {
        public RegistrationCompletePage(WizardForm sourceForm, Hashtable prevRequests):
            base(sourceForm, "REGISTRATION_COMPLETE_PAGE", prevRequests)
        {
            InitializeComponent();
            this.Name = this.PageName;
        }

        /// <summary>
        /// No page follows, and IsLastPage below also returns true.
        /// </summary>
        public override WizPage GenerateNextPage()
        {
            return null;
        }

        public override Boolean HideCancelButton()
        {
            return true;
        }

        public override bool IsLastPage()
        {
            return true;
        }

        public override string BackButtonLabel()
        {
            return this.GetResource("BUTTON_MORE");
        }

        public override string NextButtonLabel()
        {
            return this.GetResource("BUTTON_CLOSE");
        }
    }
}
