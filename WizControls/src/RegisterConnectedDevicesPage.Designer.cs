namespace WizControls
{
    partial class RegisterConnectedDevicesPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.CFeatureListConnected = new System.Windows.Forms.Label();
            this.LC_CONNECTEDDEV = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.LC_CONNECTEDDEV)).BeginInit();
            this.SuspendLayout();
            // 
            // CFeatureListConnected
            // 
            this.CFeatureListConnected.AutoSize = true;
            this.CFeatureListConnected.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CFeatureListConnected.ForeColor = System.Drawing.Color.Gray;
            this.CFeatureListConnected.Location = new System.Drawing.Point(0, 0);
            this.CFeatureListConnected.Name = "CFeatureListConnected";
            this.CFeatureListConnected.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CFeatureListConnected.Size = new System.Drawing.Size(200, 45);
            this.CFeatureListConnected.TabIndex = 5;
            this.CFeatureListConnected.Text = "Connected Devices";
            // 
            // LC_CONNECTEDDEV
            // 
            this.LC_CONNECTEDDEV.AllowUserToAddRows = false;
            this.LC_CONNECTEDDEV.AllowUserToDeleteRows = false;
            this.LC_CONNECTEDDEV.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.LC_CONNECTEDDEV.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.LightBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.LC_CONNECTEDDEV.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.LC_CONNECTEDDEV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LC_CONNECTEDDEV.GridColor = System.Drawing.Color.Gray;
            this.LC_CONNECTEDDEV.Location = new System.Drawing.Point(27, 83);
            this.LC_CONNECTEDDEV.Name = "LC_CONNECTEDDEV";
            this.LC_CONNECTEDDEV.ReadOnly = true;
            this.LC_CONNECTEDDEV.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.LC_CONNECTEDDEV.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.LC_CONNECTEDDEV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.LC_CONNECTEDDEV.Size = new System.Drawing.Size(404, 141);
            this.LC_CONNECTEDDEV.TabIndex = 11;
            this.LC_CONNECTEDDEV.SelectionChanged += new System.EventHandler(this.LC_CONNECTEDDEV_SelectionChanged);
            // 
            // RegisterConnectedDevicesPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.LC_CONNECTEDDEV);
            this.Controls.Add(this.CFeatureListConnected);
            this.Name = "RegisterConnectedDevicesPage";
            ((System.ComponentModel.ISupportInitialize)(this.LC_CONNECTEDDEV)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label CFeatureListConnected;
        private System.Windows.Forms.DataGridView LC_CONNECTEDDEV;
        private ChildWizardForm sourceChildForm;
    }
}
