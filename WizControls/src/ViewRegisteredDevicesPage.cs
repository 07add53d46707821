/*
 * Shows, in a read-only grid, the serial number and computer name of each license item the license
 * manager returns for one activation ID. The ID comes from the second constructor or the
 * ActivationId property, or, in the VIEW_REGISTERED flow, from the "ActivationID" request.
 * ProcessRequest builds the two columns and then adds one row per item. This is a final page: Back
 * and Next are hidden, no next page is built, and Cancel carries the BUTTON_CLOSE resource text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WizControls
{
    /// <summary>
    /// Final page listing the serial numbers and computer names that hold one activation ID.
    /// </summary>
    public class ViewRegisteredDevicesPage : WizPage
    {
        IContainer components = null;
        string activationId;
        Label CViewRegisteredDevices;
        DataGridView DG_REGISTERED_DEVICES;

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
            this.CViewRegisteredDevices = new System.Windows.Forms.Label();
            this.DG_REGISTERED_DEVICES = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.DG_REGISTERED_DEVICES)).BeginInit();
            this.SuspendLayout();
            // 
            // CViewRegisteredDevices
            // 
            this.CViewRegisteredDevices.AutoSize = true;
            this.CViewRegisteredDevices.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CViewRegisteredDevices.ForeColor = System.Drawing.Color.Gray;
            this.CViewRegisteredDevices.Location = new System.Drawing.Point(0, 0);
            this.CViewRegisteredDevices.Name = "CViewRegisteredDevices";
            this.CViewRegisteredDevices.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CViewRegisteredDevices.Size = new System.Drawing.Size(248, 45);
            this.CViewRegisteredDevices.TabIndex = 6;
            this.CViewRegisteredDevices.Text = "View Registered Devices";
            // 
            // DG_REGISTERED_DEVICES
            // 
            this.DG_REGISTERED_DEVICES.AllowUserToAddRows = false;
            this.DG_REGISTERED_DEVICES.AllowUserToDeleteRows = false;
            this.DG_REGISTERED_DEVICES.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DG_REGISTERED_DEVICES.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.LightBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DG_REGISTERED_DEVICES.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DG_REGISTERED_DEVICES.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DG_REGISTERED_DEVICES.GridColor = System.Drawing.Color.Gray;
            this.DG_REGISTERED_DEVICES.Location = new System.Drawing.Point(27, 83);
            this.DG_REGISTERED_DEVICES.Name = "DG_REGISTERED_DEVICES";
            this.DG_REGISTERED_DEVICES.ReadOnly = true;
            this.DG_REGISTERED_DEVICES.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DG_REGISTERED_DEVICES.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DG_REGISTERED_DEVICES.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.DG_REGISTERED_DEVICES.Size = new System.Drawing.Size(404, 141);
            this.DG_REGISTERED_DEVICES.TabIndex = 28;
            // 
            // ViewRegisteredDevicesPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.DG_REGISTERED_DEVICES);
            this.Controls.Add(this.CViewRegisteredDevices);
            this.Name = "ViewRegisteredDevicesPage";
            ((System.ComponentModel.ISupportInitialize)(this.DG_REGISTERED_DEVICES)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        /// <summary>
        /// Setting the ID does not refresh the grid; the new value is only read on the next
        /// ProcessRequest call.
        /// </summary>
        public string ActivationId
        {
            get
            {
                return this.activationId;
            }
            set
            {
                this.activationId = value;
            }
        }

        /// <summary>
        /// The base constructor ignores prevRequests, so activationId stays null here until the
        /// property or ProcessRequest sets it.
        /// </summary>
        public ViewRegisteredDevicesPage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "VIEW_REGISTERED_DEVICES_PAGE", prevRequests)
        {
            InitializeComponent();
            this.Name = PageName;
        }

        /// <summary>
        /// Opens the page directly for a known activation ID without earlier wizard requests.
        /// </summary>
        public ViewRegisteredDevicesPage(WizardForm sourceForm, string sourceAID)
            : base(sourceForm, "VIEW_REGISTERED_DEVICES_PAGE", null)
        {
            InitializeComponent();
            this.Name = PageName;
            this.activationId = sourceAID;
        }

        public override bool HideBackButton()
        {
            return true;
        }

        public override bool HideNextButton()
        {
            return true;
        }


        /// <summary>
        /// Returning null together with IsLastPage means no page follows this one.
        /// </summary>
        public override WizPage GenerateNextPage()
        {
            return null;
        }

        public override bool IsLastPage()
        {
            return true;
        }

        public override string CancelButtonLabel()
        {
            return GetResource("BUTTON_CLOSE");
        }

        public override void ProcessRequest(Hashtable prevRequests)
        {
            // Only in the VIEW_REGISTERED flow is the ID taken from the requests; otherwise the
            // value given to the constructor or property is used.
            if (this.ActionType == WizConst.ACTION_TYPE.VIEW_REGISTERED)
            {
                this.activationId = (string)GetRequest(prevRequests, "ActivationID");
            }

            // Columns are rebuilt each time so a repeated call does not add duplicates.
            DG_REGISTERED_DEVICES.Columns.Clear();
            // The first argument is the column name and the second is the header text from the
            // resources.
            DG_REGISTERED_DEVICES.Columns.Add("SERIAL_NUM", GetResource("SERIAL_NUM"));
            DG_REGISTERED_DEVICES.Columns.Add("PC_NAME", GetResource("PC_NAME"));

            SfcLicenseManager.CLicenseManager licenseMgr =
                new SfcLicenseManager.CLicenseManager();
            List<SfcLicenseManager.CLicenseItem> fResult;

            // fResult is used without a null check, so RetrieveLicenseInfo is expected to always
            // give a list back.
            licenseMgr.RetrieveLicenseInfo(this.activationId, out fResult);

            foreach (SfcLicenseManager.CLicenseItem fItem in fResult)
            {
                // Row values are matched to columns by position, so RadioSN falls under SERIAL_NUM
                // only because that column was added first.
                DG_REGISTERED_DEVICES.Rows.Add(
                    fItem.RadioSN,
                    fItem.ComputerName);
            }

        }
    }
}
