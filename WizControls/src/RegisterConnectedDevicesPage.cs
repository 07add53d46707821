/*
 * Lists connected devices in a read-only grid and, as the wizard's last page, lets the user add
 * the selected ones. ProcessRequest rebuilds the IP and serial columns, fills one row per entry
 * from the parent form's GetConnectedDevice dictionary, and seeds the child form's output list
 * with the first row's serial. After that, each selection change replaces the output list with the
 * selected rows' serials and toggles Next; AllowNextClick also requires a selected row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WizControls
{
    public partial class RegisterConnectedDevicesPage : WizPage
    {
        public RegisterConnectedDevicesPage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "REGISTER_CONNECTED_DEVICES_PAGE", prevRequests)
        {
            this.InitializeComponent();
            this.Name = this.PageName;
        }

        /// <summary>
        /// Only this constructor sets sourceChildForm, which ProcessRequest and the selection
        /// handler write serial numbers into.
        /// </summary>
        public RegisterConnectedDevicesPage(ChildWizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "REGISTER_CONNECTED_DEVICES_PAGE", prevRequests)
        {
            this.InitializeComponent();
            this.Name = this.PageName;
            sourceChildForm = sourceForm;
        }

        public override Boolean HideBackButton()
        {
            return true;
        }

        public override WizPage GenerateNextPage()
        {
            return null;
        }

        public override bool AllowNextClick()
        {
            bool allow = true;

            if (LC_CONNECTEDDEV.SelectedRows.Count <= 0)
            {
                allow = false;
            }

            return allow;
        }

        public override Boolean IsLastPage()
        {
            return true;
        }

        public override string NextButtonLabel()
        {
            return this.GetResource("BUTTON_ADD");
        }

        public override string CancelButtonLabel()
        {
            return this.GetResource("BUTTON_CLOSE");
        }

        public override void ProcessRequest(Hashtable prevRequests)
        {

            // Columns are rebuilt each time the request is processed, so repeated visits do not
            // add duplicate columns.
            LC_CONNECTEDDEV.Columns.Clear();
            LC_CONNECTEDDEV.Columns.Add("IP_ADDRESS", this.GetResource("IP_ADDRESS"));
            LC_CONNECTEDDEV.Columns.Add("SERIAL_NUM", this.GetResource("SERIAL_NUM"));

            Dictionary<String, String> connectedDeviceList = this.GetParentWizardForm().GetConnectedDevice();

            foreach (string key in connectedDeviceList.Keys)
            {
                // Each dictionary key becomes the serial cell and its value the IP cell; for
                // example, an entry with key "A1" and value "X" adds the row X | A1.
                LC_CONNECTEDDEV.Rows.Add(new string[] { connectedDeviceList[key], key });
            }

            // When at least one device is listed, the first row's serial goes into the output list
            // and Next is enabled, so Add works before the user clicks a row.
            if (LC_CONNECTEDDEV.Rows.Count >= 1)
            {
                string radioSN = LC_CONNECTEDDEV.Rows[0].Cells["SERIAL_NUM"].Value.ToString();
                this.sourceChildForm.ClearOutputList();
                this.sourceChildForm.AddToOutputList(radioSN);
                this.IsRequestProcessed = false;
                this.EnableNextButton();

            }

        }

        private void LC_CONNECTEDDEV_SelectionChanged(object sender, EventArgs e)
        {
            // The output list is rebuilt from scratch on every selection change and holds only the
            // serials of the selected rows; with none selected it stays empty and Next is
            // disabled.
            this.sourceChildForm.ClearOutputList();

            foreach (DataGridViewRow row in LC_CONNECTEDDEV.SelectedRows) 
            { 
                string radioSN = row.Cells["SERIAL_NUM"].Value.ToString();
                this.sourceChildForm.AddToOutputList(radioSN);
            }

            if (LC_CONNECTEDDEV.SelectedRows.Count <= 0)
            {
                this.DisableNextButton();
            }
            else
            {
                this.EnableNextButton();
            }
        }


    }
}
