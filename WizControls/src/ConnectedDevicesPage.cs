/*
 * Shows the connected devices in a read-only grid, one row per device with its IP address and
 * serial number. The device chosen there is recorded as the SERIAL_NUM and IP_ADDRESS requests.
 * ProcessRequest, which ReloadPage also calls, rebuilds the grid from the parent form's
 * GetConnectedDevice dictionary and preselects the first row, and a row click replaces that
 * choice. Next is allowed only while the grid has rows. It leads to an ActivateSelectFeaturesPage
 * that shares the same request table.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WizControls
{
    public class ConnectedDevicesPage : WizPage
    {
        IContainer components = null;

        Label CFeatureListConnected;
        DataGridView LC_CONNECTEDDEV;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.CFeatureListConnected = new System.Windows.Forms.Label();
            this.LC_CONNECTEDDEV = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.LC_CONNECTEDDEV)).BeginInit();
            this.SuspendLayout();
            // 
            // CFeatureListConnected
            // 
            this.CFeatureListConnected.AutoSize = true;
            this.CFeatureListConnected.Font = new Font("Arial Unicode MS", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.CFeatureListConnected.ForeColor = Color.Gray;
            this.CFeatureListConnected.Location = new Point(0, 0);
            this.CFeatureListConnected.Name = "CFeatureListConnected";
            this.CFeatureListConnected.Padding = new Padding(20, 20, 0, 0);
            this.CFeatureListConnected.Size = new Size(200, 45);
            this.CFeatureListConnected.TabIndex = 5;
            this.CFeatureListConnected.Text = "Connected Devices";
            // 
            // LC_CONNECTEDDEV
            // 
            this.LC_CONNECTEDDEV.AllowUserToAddRows = false;
            this.LC_CONNECTEDDEV.AllowUserToDeleteRows = false;
            this.LC_CONNECTEDDEV.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.LC_CONNECTEDDEV.BackgroundColor = Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.WhiteSmoke;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle1.SelectionBackColor = Color.LightBlue;
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.LC_CONNECTEDDEV.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.LC_CONNECTEDDEV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LC_CONNECTEDDEV.GridColor = Color.Gray;
            this.LC_CONNECTEDDEV.Location = new Point(27, 83);
            this.LC_CONNECTEDDEV.Name = "LC_CONNECTEDDEV";
            this.LC_CONNECTEDDEV.ReadOnly = true;
            this.LC_CONNECTEDDEV.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.Gainsboro;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.LC_CONNECTEDDEV.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.LC_CONNECTEDDEV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.LC_CONNECTEDDEV.Size = new Size(404, 141);
            this.LC_CONNECTEDDEV.TabIndex = 11;
            this.LC_CONNECTEDDEV.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.LC_CONNECTEDDEV_CellClick);
            // 
            // CONNECTED_DEVICES_PAGE
            // 
            this.Controls.Add(this.LC_CONNECTEDDEV);
            this.Controls.Add(this.CFeatureListConnected);
            this.Name = "CONNECTED_DEVICES_PAGE";
            ((System.ComponentModel.ISupportInitialize)(this.LC_CONNECTEDDEV)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ConnectedDevicesPage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "CONNECTED_DEVICES_PAGE", prevRequests)
        {
            InitializeComponent();

            ShouldAlwaysRefresh = true;
            this.Name = PageName;
        }

        public override WizPage GenerateNextPage()
        {
            WizPage nextPage =
                new ActivateSelectFeaturesPage(GetParentWizardForm(),
                                               this.Requests);
            nextPage.ActionType = this.ActionType;
            nextPage.PagePurpose = this.PagePurpose;

            return nextPage;
        }

        public override bool AllowNextClick()
        {
            bool allowNext = true;

            // Users cannot add rows, so zero rows means GetConnectedDevice reported no device.
            if (LC_CONNECTEDDEV.Rows.Count <= 0)
            {
                allowNext = false;
            }

            return allowNext;
        }

        public override void ProcessRequest(Hashtable prevRequests)
        {
            // The columns are rebuilt on each call, so a reload does not add duplicate IP and
            // serial columns.
            LC_CONNECTEDDEV.Columns.Clear();

            LC_CONNECTEDDEV.Columns.Add("IP_ADDRESS", GetResource("IP_ADDRESS"));
            LC_CONNECTEDDEV.Columns.Add("SERIAL_NUM", GetResource("SERIAL_NUM"));

            Dictionary<string, string> availableDevices =
                GetParentWizardForm().GetConnectedDevice();
            
            foreach (string radioSN in availableDevices.Keys)
            {
                // The dictionary is keyed by serial number with the IP as its value. The value
                // goes first to match the column order: key "sn1" with value "ip1" gives the row
                // (ip1, sn1).
                LC_CONNECTEDDEV.Rows.Add(availableDevices[radioSN], radioSN);
            }

            // Select the first SN and IP lists
            if (LC_CONNECTEDDEV.Rows.Count >= 1)
            {
                string firstSN =
                    LC_CONNECTEDDEV.Rows[0].Cells["SERIAL_NUM"].Value.ToString();
                string firstIP =
                    LC_CONNECTEDDEV.Rows[0].Cells["IP_ADDRESS"].Value.ToString();

                // The first device is preselected so Next works without a click.
                MakeRequest("SERIAL_NUM", firstSN);
                MakeRequest("IP_ADDRESS", firstIP);

                IsRequestProcessed = false;

                EnableNextButton();

            }
        }

        public override void ReloadPage(Hashtable prevRequests)
        {
            ProcessRequest(prevRequests);
        }


        private void LC_CONNECTEDDEV_CellClick(object sender, DataGridViewCellEventArgs e)    
        {
            // A RowIndex of -1 is the column header. A header click disables Next but leaves the
            // stored selection as it was.
            if ((LC_CONNECTEDDEV.SelectedRows.Count <= 0) ||
                (e.RowIndex == -1))
            {
                DisableNextButton();
            }
            else
            {
                // The cells are read by column name, so this does not depend on the column order.
                string selSN =
                    LC_CONNECTEDDEV.Rows[e.RowIndex].Cells["SERIAL_NUM"].Value.ToString();
                string selIP =
                    LC_CONNECTEDDEV.Rows[e.RowIndex].Cells["IP_ADDRESS"].Value.ToString();

                MakeRequest("SERIAL_NUM", selSN);
                MakeRequest("IP_ADDRESS", selIP);
                IsRequestProcessed = false;

                EnableNextButton();

            }
        }

    }
}
