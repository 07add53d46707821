/*
 * Runs a wizard page that collects radio serial numbers to register under an activation ID.
 * ProcessRequest reads the activation ID, purchase total and available count from earlier
 * requests, and loads the serials already registered from the license manager; it must run before
 * any add or import. Serials reach tobeActiveList in three ways: typed and added one at a time,
 * imported from a text file, or returned by a child wizard that reads connected devices. Imports
 * and device reads both go through AddSerialNumbers. The list box is bound to tobeActiveList, and
 * the Next (Register) button is enabled only while the list holds at least one entry.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using CustomTextBox;
using SfcLicenseManager;
using System.Diagnostics;
using custom_exception;
using StreamReader = System.IO.StreamReader;

namespace WizControls
{
    public class AddSerialNumberPage : WizPage
    {
        private IContainer components;
        private Label CRegisterSerial;
        private Label LBL_RADIO_IDENTIFIER;
        private ListBox LV_RADIO_IDENTIFIER;
        private CCustomTextBox RADIO_SERIAL_NUMBER;
        private Button BUTTON_IMPORT;
        private Button BUTTON_SERIAL_REMOVE;
        private Button BUTTON_SERIAL_ADD;
        private Button BUTTON_VIEW_REGISTER;
        private Label LBL_SELECTED_REGISTERED;
        private Button BUTTON_READ_DEVICES;
        /// <summary>
        /// Activation ID taken from the previous page's requests; used for license checks, for the
        /// view dialog and forwarded to the next page.
        /// </summary>
        private string AID;
        private string totalPurchased;
        /// <summary>
        /// Upper bound on how many serials may be queued; add and import both refuse further
        /// entries once the list reaches it.
        /// </summary>
        private int numAvailable;
        private OpenFileDialog openImportFileDialog;
        /// <summary>
        /// Serials already registered under AID, filled by ProcessRequest; it is null until then,
        /// so IsRegistered depends on ProcessRequest having run.
        /// </summary>
        private List<string> RegisteredRSN;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddSerialNumberPage));
            this.CRegisterSerial = new System.Windows.Forms.Label();
            this.LBL_RADIO_IDENTIFIER = new System.Windows.Forms.Label();
            this.BUTTON_IMPORT = new System.Windows.Forms.Button();
            this.BUTTON_SERIAL_REMOVE = new System.Windows.Forms.Button();
            this.BUTTON_SERIAL_ADD = new System.Windows.Forms.Button();
            this.LV_RADIO_IDENTIFIER = new System.Windows.Forms.ListBox();
            this.RADIO_SERIAL_NUMBER = new CustomTextBox.CCustomTextBox();
            this.BUTTON_VIEW_REGISTER = new System.Windows.Forms.Button();
            this.LBL_SELECTED_REGISTERED = new System.Windows.Forms.Label();
            this.BUTTON_READ_DEVICES = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // CRegisterSerial
            // 
            this.CRegisterSerial.AutoSize = true;
            this.CRegisterSerial.Font = new System.Drawing.Font("Arial Unicode MS", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CRegisterSerial.ForeColor = System.Drawing.Color.Gray;
            this.CRegisterSerial.Location = new System.Drawing.Point(0, 0);
            this.CRegisterSerial.Name = "CRegisterSerial";
            this.CRegisterSerial.Padding = new System.Windows.Forms.Padding(20, 20, 0, 0);
            this.CRegisterSerial.Size = new System.Drawing.Size(204, 45);
            this.CRegisterSerial.TabIndex = 5;
            this.CRegisterSerial.Text = "Add Serial Numbers";
            // 
            // LBL_RADIO_IDENTIFIER
            // 
            this.LBL_RADIO_IDENTIFIER.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.LBL_RADIO_IDENTIFIER.Location = new System.Drawing.Point(3, 45);
            this.LBL_RADIO_IDENTIFIER.Name = "LBL_RADIO_IDENTIFIER";
            this.LBL_RADIO_IDENTIFIER.Size = new System.Drawing.Size(163, 77);
            this.LBL_RADIO_IDENTIFIER.TabIndex = 26;
            this.LBL_RADIO_IDENTIFIER.Text = "Enter Serial Number";
            this.LBL_RADIO_IDENTIFIER.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // BUTTON_IMPORT
            // 
            this.BUTTON_IMPORT.BackColor = System.Drawing.Color.Transparent;
            this.BUTTON_IMPORT.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BUTTON_IMPORT.BackgroundImage")));
            this.BUTTON_IMPORT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BUTTON_IMPORT.FlatAppearance.BorderSize = 0;
            this.BUTTON_IMPORT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BUTTON_IMPORT.ForeColor = System.Drawing.Color.Black;
            this.BUTTON_IMPORT.Location = new System.Drawing.Point(187, 90);
            this.BUTTON_IMPORT.Margin = new System.Windows.Forms.Padding(0);
            this.BUTTON_IMPORT.Name = "BUTTON_IMPORT";
            this.BUTTON_IMPORT.Size = new System.Drawing.Size(86, 23);
            this.BUTTON_IMPORT.TabIndex = 24;
            this.BUTTON_IMPORT.UseVisualStyleBackColor = false;
            this.BUTTON_IMPORT.Click += new System.EventHandler(this.BUTTON_IMPORT_Click);
            // 
            // BUTTON_SERIAL_REMOVE
            // 
            this.BUTTON_SERIAL_REMOVE.BackColor = System.Drawing.Color.Transparent;
            this.BUTTON_SERIAL_REMOVE.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BUTTON_SERIAL_REMOVE.BackgroundImage")));
            this.BUTTON_SERIAL_REMOVE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BUTTON_SERIAL_REMOVE.FlatAppearance.BorderSize = 0;
            this.BUTTON_SERIAL_REMOVE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BUTTON_SERIAL_REMOVE.ForeColor = System.Drawing.Color.Black;
            this.BUTTON_SERIAL_REMOVE.Location = new System.Drawing.Point(187, 162);
            this.BUTTON_SERIAL_REMOVE.Margin = new System.Windows.Forms.Padding(0);
            this.BUTTON_SERIAL_REMOVE.Name = "BUTTON_SERIAL_REMOVE";
            this.BUTTON_SERIAL_REMOVE.Size = new System.Drawing.Size(86, 23);
            this.BUTTON_SERIAL_REMOVE.TabIndex = 23;
            this.BUTTON_SERIAL_REMOVE.UseVisualStyleBackColor = false;
            this.BUTTON_SERIAL_REMOVE.Click += new System.EventHandler(this.BUTTON_SERIAL_REMOVE_Click);
            // 
            // BUTTON_SERIAL_ADD
            // 
            this.BUTTON_SERIAL_ADD.BackColor = System.Drawing.Color.Transparent;
            this.BUTTON_SERIAL_ADD.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BUTTON_SERIAL_ADD.BackgroundImage")));
            this.BUTTON_SERIAL_ADD.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BUTTON_SERIAL_ADD.FlatAppearance.BorderSize = 0;
            this.BUTTON_SERIAL_ADD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BUTTON_SERIAL_ADD.ForeColor = System.Drawing.Color.Black;
            this.BUTTON_SERIAL_ADD.Location = new System.Drawing.Point(187, 125);
            this.BUTTON_SERIAL_ADD.Margin = new System.Windows.Forms.Padding(0);
            this.BUTTON_SERIAL_ADD.Name = "BUTTON_SERIAL_ADD";
            this.BUTTON_SERIAL_ADD.Size = new System.Drawing.Size(86, 23);
            this.BUTTON_SERIAL_ADD.TabIndex = 22;
            this.BUTTON_SERIAL_ADD.UseVisualStyleBackColor = false;
            this.BUTTON_SERIAL_ADD.Click += new System.EventHandler(this.BUTTON_SERIAL_ADD_Click);
            // 
            // LV_RADIO_IDENTIFIER
            // 
            this.LV_RADIO_IDENTIFIER.FormattingEnabled = true;
            this.LV_RADIO_IDENTIFIER.Location = new System.Drawing.Point(294, 90);
            this.LV_RADIO_IDENTIFIER.Name = "LV_RADIO_IDENTIFIER";
            this.LV_RADIO_IDENTIFIER.Size = new System.Drawing.Size(164, 95);
            this.LV_RADIO_IDENTIFIER.TabIndex = 21;
            // 
            // RADIO_SERIAL_NUMBER
            // 
            this.RADIO_SERIAL_NUMBER.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RADIO_SERIAL_NUMBER.ConvertToUpperCase = true;
            this.RADIO_SERIAL_NUMBER.DetectUrls = false;
            this.RADIO_SERIAL_NUMBER.IsValidChars = true;
            this.RADIO_SERIAL_NUMBER.Location = new System.Drawing.Point(3, 127);
            this.RADIO_SERIAL_NUMBER.Maximum = 0;
            this.RADIO_SERIAL_NUMBER.MaxLength = 10;
            this.RADIO_SERIAL_NUMBER.Minimum = 0;
            this.RADIO_SERIAL_NUMBER.Multiline = false;
            this.RADIO_SERIAL_NUMBER.Name = "RADIO_SERIAL_NUMBER";
            this.RADIO_SERIAL_NUMBER.PasswordChar = '\0';
            this.RADIO_SERIAL_NUMBER.RestrictedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            this.RADIO_SERIAL_NUMBER.Size = new System.Drawing.Size(164, 20);
            this.RADIO_SERIAL_NUMBER.TabIndex = 18;
            this.RADIO_SERIAL_NUMBER.Text = "";
            this.RADIO_SERIAL_NUMBER.ValueType = CustomTextBox.CCustomTextBox.valueTypes.TEXT;
            this.RADIO_SERIAL_NUMBER.TextChanged += new System.EventHandler(this.RADIO_SERIAL_NUMBER_TextChanged);
            // 
            // BUTTON_VIEW_REGISTER
            // 
            this.BUTTON_VIEW_REGISTER.BackColor = System.Drawing.Color.Transparent;
            this.BUTTON_VIEW_REGISTER.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BUTTON_VIEW_REGISTER.BackgroundImage")));
            this.BUTTON_VIEW_REGISTER.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BUTTON_VIEW_REGISTER.FlatAppearance.BorderSize = 0;
            this.BUTTON_VIEW_REGISTER.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BUTTON_VIEW_REGISTER.ForeColor = System.Drawing.Color.Black;
            this.BUTTON_VIEW_REGISTER.Location = new System.Drawing.Point(294, 214);
            this.BUTTON_VIEW_REGISTER.Margin = new System.Windows.Forms.Padding(0);
            this.BUTTON_VIEW_REGISTER.Name = "BUTTON_VIEW_REGISTER";
            this.BUTTON_VIEW_REGISTER.Size = new System.Drawing.Size(164, 23);
            this.BUTTON_VIEW_REGISTER.TabIndex = 29;
            this.BUTTON_VIEW_REGISTER.UseVisualStyleBackColor = false;
            this.BUTTON_VIEW_REGISTER.Click += new System.EventHandler(this.BUTTON_VIEW_REGISTER_Click);
            // 
            // LBL_SELECTED_REGISTERED
            // 
            this.LBL_SELECTED_REGISTERED.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.LBL_SELECTED_REGISTERED.Location = new System.Drawing.Point(291, 8);
            this.LBL_SELECTED_REGISTERED.Name = "LBL_SELECTED_REGISTERED";
            this.LBL_SELECTED_REGISTERED.Size = new System.Drawing.Size(163, 77);
            this.LBL_SELECTED_REGISTERED.TabIndex = 30;
            this.LBL_SELECTED_REGISTERED.Text = "Selected Devices";
            this.LBL_SELECTED_REGISTERED.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // BUTTON_READ_DEVICES
            // 
            this.BUTTON_READ_DEVICES.BackColor = System.Drawing.Color.Transparent;
            this.BUTTON_READ_DEVICES.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BUTTON_READ_DEVICES.BackgroundImage")));
            this.BUTTON_READ_DEVICES.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BUTTON_READ_DEVICES.FlatAppearance.BorderSize = 0;
            this.BUTTON_READ_DEVICES.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BUTTON_READ_DEVICES.ForeColor = System.Drawing.Color.Black;
            this.BUTTON_READ_DEVICES.Location = new System.Drawing.Point(3, 214);
            this.BUTTON_READ_DEVICES.Margin = new System.Windows.Forms.Padding(0);
            this.BUTTON_READ_DEVICES.Name = "BUTTON_READ_DEVICES";
            this.BUTTON_READ_DEVICES.Size = new System.Drawing.Size(164, 23);
            this.BUTTON_READ_DEVICES.TabIndex = 31;
            this.BUTTON_READ_DEVICES.UseVisualStyleBackColor = false;
            this.BUTTON_READ_DEVICES.Click += new System.EventHandler(this.BUTTON_READ_DEVICES_Click);
            // 
            // AddSerialNumberPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.BUTTON_READ_DEVICES);
            this.Controls.Add(this.LBL_SELECTED_REGISTERED);
            this.Controls.Add(this.BUTTON_VIEW_REGISTER);
            this.Controls.Add(this.LBL_RADIO_IDENTIFIER);
            this.Controls.Add(this.BUTTON_IMPORT);
            this.Controls.Add(this.BUTTON_SERIAL_REMOVE);
            this.Controls.Add(this.BUTTON_SERIAL_ADD);
            this.Controls.Add(this.LV_RADIO_IDENTIFIER);
            this.Controls.Add(this.RADIO_SERIAL_NUMBER);
            this.Controls.Add(this.CRegisterSerial);
            this.Name = "AddSerialNumberPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Backing list for the list box. List&lt;T&gt; raises no change notifications, so every
        /// edit is followed by a CurrencyManager.Refresh to repaint the bound list.
        /// </summary>
        private List<string> tobeActiveList = new List<string>();
        public AddSerialNumberPage(WizardForm sourceForm, Hashtable prevRequests)
            : base(sourceForm, "ADD_SERIAL_NUMBER_PAGE", prevRequests)
        {
            InitializeComponent();
            Name = PageName;
            // Add starts disabled; ValidateAddButton enables it once the typed text reaches full
            // length.
            BUTTON_SERIAL_ADD.Enabled = false;
            openImportFileDialog = new System.Windows.Forms.OpenFileDialog();
            // Binding is set after InitializeComponent so the list box already exists; later edits
            // to tobeActiveList show only after a refresh.
            LV_RADIO_IDENTIFIER.DataSource = tobeActiveList;
        }

        /// <summary>
        /// Linear, case-insensitive scan, so "123abc4d5e" matches a stored "123ABC4D5E".
        /// </summary>
        private bool IsRegistered(string rsn)
        {
            bool ret = false;
            foreach (string s in RegisteredRSN)
            {
                if (string.Compare(rsn, s, true) == 0)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        private void BUTTON_SERIAL_REMOVE_Click(object sender, EventArgs e)
        {
            SetCursorToWait();
            try
            {
                // Removes each selected value from the backing list, then refreshes the binding so
                // the list box drops them. The Add and Next states are then recomputed, because
                // freeing a slot or emptying the list changes both.
                foreach (string s in LV_RADIO_IDENTIFIER.SelectedItems)
                    tobeActiveList.Remove(s);
                ((CurrencyManager)LV_RADIO_IDENTIFIER.BindingContext[tobeActiveList]).Refresh();
                ValidateAddButton();
                ValidateRegisterButton();
            }
            finally { SetCursorToDefault(); }
        }

        /// <summary>
        /// Checks run in a fixed order: character pattern, then remaining capacity, then duplicate
        /// in the pending list, then license or registration status. The first failure leaves the
        /// handler as a CCustomException with the matching HRESULT.
        /// </summary>
        private void BUTTON_SERIAL_ADD_Click(object sender, EventArgs e)
        {
            SetCursorToWait();
            try
            {
                if (!ValidateRSNFormat(RADIO_SERIAL_NUMBER.Text))
                {
                    CCustomException exception = ExceptionHandler.CreateException(
                    CCustomException.HRESULT.INVALID_INPUT_TYPE, this.GetType().ToString(), "BUTTON_SERIAL_ADD_Click", Environment.StackTrace);
                    throw exception;
                }
                // Capacity test, for example numAvailable 3 with 3 items listed gives 0, so the
                // T32_EXCEED_RADIOALLOWED branch is taken.
                if (numAvailable - LV_RADIO_IDENTIFIER.Items.Count > 0)
                {
                    if (!SerialNumberExists(RADIO_SERIAL_NUMBER.Text))
                    {
                        CLicenseManager licMgr = new CLicenseManager();
                        bool isLicenced = licMgr.CheckRadioFeature(AID, RADIO_SERIAL_NUMBER.Text);
                        bool isRegistered = IsRegistered(RADIO_SERIAL_NUMBER.Text);
                        // A serial is rejected if the license manager already reports the radio
                        // feature for it under AID, or if it is in the registered list loaded at
                        // page entry.
                        if (!isLicenced && !isRegistered)
                        {
                            tobeActiveList.Add(RADIO_SERIAL_NUMBER.Text);
                            ((CurrencyManager)LV_RADIO_IDENTIFIER.BindingContext[tobeActiveList]).Refresh();
                            ValidateAddButton();
                            ValidateRegisterButton();
                        }
                        else
                        {
                            CCustomException exception = ExceptionHandler.CreateException(
                                    CCustomException.HRESULT.RADIO_S_N_ALREADY_ACTIVATED,
                                    this.GetType().ToString(), "BUTTON_SERIAL_ADD_Click",
                                    Environment.StackTrace);
                            throw exception;
                        }
                    }
                    else
                    {
                        CCustomException exception = ExceptionHandler.CreateException(
                                CCustomException.HRESULT.RADIO_S_N_ALREADY_IN_THE_LIST,
                                this.GetType().ToString(), "BUTTON_SERIAL_ADD_Click",
                                Environment.StackTrace);
                        throw exception;
                    }
                }
                else
                {
                    CCustomException exception = ExceptionHandler.CreateException(
                            CCustomException.HRESULT.T32_EXCEED_RADIOALLOWED,
                            this.GetType().ToString(), "BUTTON_SERIAL_ADD_Click",
                            Environment.StackTrace);
                    throw exception;
                }
            }
            finally { SetCursorToDefault(); }
        }

        private void BUTTON_IMPORT_Click(object sender, EventArgs e)
        {
            SetCursorToWait();
            try
            {
                openImportFileDialog.Filter = GetResource("REGISTER_IMPORT_FILTER");
                openImportFileDialog.FilterIndex = 1;
                // Each non-blank line of the chosen file, trimmed, becomes one candidate serial.
                // All validation is left to AddSerialNumbers.
                if (openImportFileDialog.ShowDialog() == DialogResult.OK)
                {
                    StreamReader inputFileReader = null;
                    List<string> inputSerialNumbers = new List<string>();
                    try
                    {
                        inputFileReader = System.IO.File.OpenText(openImportFileDialog.FileName);
                        string readLine = null;
                        while ((readLine = inputFileReader.ReadLine()) != null)
                        {
                            readLine = readLine.Trim();
                            if (!string.IsNullOrEmpty(readLine))
                            {
                                inputSerialNumbers.Add(readLine);
                            }
                        }
                    }
                    finally
                    {
                        // Closes the file even when a read throws, before any candidates are
                        // processed.
                        if (inputFileReader != null)
                            inputFileReader.Close();
                    }
                    AddSerialNumbers(inputSerialNumbers);
                }
            }
            finally
            {
                // Runs on every exit path, so the Next button matches the list even after an
                // import error.
                ValidateRegisterButton();
                SetCursorToDefault();
            }
        }

        private void BUTTON_VIEW_REGISTER_Click(object sender, EventArgs e)
        {
            SetCursorToWait();
            try
            {
                // Opens a separate modal wizard on the registered-devices page for this AID.
                // ProcessRequest(null) prepares the page before it becomes the first page. The
                // form is disposed explicitly because forms shown with ShowDialog are not disposed
                // when closed.
                WizardForm viewForm = GetParentWizardForm().GetNewWizardForm();
                ViewRegisteredDevicesPage viewDevPage = new ViewRegisteredDevicesPage(viewForm, AID);
                viewDevPage.ProcessRequest(null);
                viewForm.Owner = this.ParentForm;
                viewForm.SetFirstPage(viewDevPage);
                viewForm.ShowDialog();
                viewForm.Dispose();
            }
            finally { SetCursorToDefault(); }
        }

        private void BUTTON_READ_DEVICES_Click(object sender, EventArgs e)
        {
            SetCursorToWait();
            try
            {
                // The child wizard receives AddSerialNumbers as its callback, so serials read from
                // devices pass through the same checks and warnings as an import.
                ChildWizardForm readForm = GetParentWizardForm().GetNewChildWizardForm(new ChildWizardForm.AddStringsDelegate(AddSerialNumbers));
                RegisterConnectedDevicesPage readPage = new RegisterConnectedDevicesPage(readForm, null);
                readPage.ProcessRequest(null);
                readForm.Owner = this.ParentForm;
                readForm.SetFirstPage(readPage);
                readForm.ShowDialog();
                readForm.Dispose();
            }
            finally { SetCursorToDefault(); }
        }

        /// <summary>
        /// Only the Add button depends on the text, so no other state is updated here.
        /// </summary>
        private void RADIO_SERIAL_NUMBER_TextChanged(object sender, EventArgs e)
        {
            ValidateAddButton();
        }

        private bool SerialNumberExists(string serialNumber)
        {
            bool exists = false;
            if (tobeActiveList.Contains(serialNumber))
                exists = true;
            return exists;
        }

        private bool SerialNumberIsValidFormat(string serialNumber)
        {
            bool isValidFormat = true;
            // Length must equal the text box MaxLength (10), and every character must be a letter
            // or digit. The strict positional pattern is then checked by ValidateRSNFormat.
            if (string.IsNullOrEmpty(serialNumber) || serialNumber.Length != RADIO_SERIAL_NUMBER.MaxLength)
            {
                isValidFormat = false;
            }
            else
            {
                for (int i = 0; isValidFormat && i < serialNumber.Length; i++)
                    if (!Char.IsLetterOrDigit(serialNumber[i]))
                        isValidFormat = false;
            }
            if (isValidFormat)
            {
                serialNumber = serialNumber.Trim();
                isValidFormat = ValidateRSNFormat(serialNumber);
            }
            return isValidFormat;
        }

        private void ValidateAddButton()
        {
            // Enables Add only for text of exactly MaxLength characters that is not already
            // queued. The positional pattern is checked on click, not here.
            if (SerialNumberExists(RADIO_SERIAL_NUMBER.Text) || RADIO_SERIAL_NUMBER.Text.Length != RADIO_SERIAL_NUMBER.MaxLength)
            {
                DisableAddButton();
            }
            else
            {
                EnableAddButton();
            }
        }

        private void ValidateRegisterButton()
        {
            if (!RegisterButtonAllowedNow())
            {
                DisableNextButton();
            }
            else
            {
                EnableNextButton();
            }
        }

        private bool RegisterButtonAllowedNow()
        {
            // Next/Register is allowed whenever at least one serial is queued. AllowNextClick uses
            // the same rule.
            return (LV_RADIO_IDENTIFIER.Items.Count > 0);
        }

        private void DisableAddButton()
        {
            BUTTON_SERIAL_ADD.Enabled = false;
        }

        private void EnableAddButton()
        {
            BUTTON_SERIAL_ADD.Enabled = true;
        }

        private void UpdateSerialNumber(string newSerialNumber)
        {
            RADIO_SERIAL_NUMBER.Text = newSerialNumber;
        }

        /// <summary>
        /// Takes a batch of candidates and returns nothing. Each candidate is uppercased in place,
        /// then skipped as a duplicate, skipped as already registered, or appended. A full list
        /// stops the batch, and a badly formed entry aborts it. Duplicate and registered cases only
        /// set flags, and one warning per kind is shown after the loop.
        /// </summary>
        private void AddSerialNumbers(List<string> inputSerialNumbers)
        {
            SetCursorToWait();
            try
            {
                bool alreadyActive = false, alreadyExists = false, tMessageShow = false;
                List<string> allAdded = new List<string>();
                for (int i = 0; i < inputSerialNumbers.Count; i++)
                {
                    // The stop flag is checked at the start of the next pass. With numAvailable 2,
                    // an empty list and input A, B, C: A and B are added, C sets the flag, and the
                    // loop then ends.
                    if (tMessageShow)
                        break;
                    // Uppercasing comes first because ValidateRSNFormat accepts only ASCII
                    // uppercase letters.
                    inputSerialNumbers[i] = inputSerialNumbers[i].ToUpper();
                    // The test is against the pending list, which already holds earlier entries
                    // from this batch, so a serial repeated in one file counts as a duplicate.
                    if (!SerialNumberExists(inputSerialNumbers[i]))
                    {
                        if (numAvailable - tobeActiveList.Count > 0)
                        {
                            if (SerialNumberIsValidFormat(inputSerialNumbers[i]))
                            {
                                bool isRegistered = IsRegistered(inputSerialNumbers[i]);
                                if (!isRegistered)
                                {
                                    tobeActiveList.Add(inputSerialNumbers[i]);
                                    allAdded.Add(inputSerialNumbers[i]);
                                }
                                else
                                {
                                    alreadyActive = true;
                                }
                            }
                            else
                            {
                                // Rolls back only this call's additions. They were appended at the
                                // end, so with 2 items already listed and 3 added here,
                                // RemoveRange(2, 3) restores the original 2 before the format
                                // error is thrown.
                                tobeActiveList.RemoveRange(tobeActiveList.Count - allAdded.Count, allAdded.Count);
                                ((CurrencyManager)LV_RADIO_IDENTIFIER.BindingContext[tobeActiveList]).Refresh();
                                CCustomException exception = ExceptionHandler.CreateException(
                                              CCustomException.HRESULT.RADIOS_IMPORTED_ERR_WITH_IMPORT_FORMAT, this.GetType().ToString(),
                                              "BUTTON_IMPORT_Click", Environment.StackTrace);
                                throw exception;
                            }
                        }
                        else
                        {
                            tMessageShow = true;
                        }
                    }
                    else
                    {
                        alreadyExists = true;
                    }
                }
                ((CurrencyManager)LV_RADIO_IDENTIFIER.BindingContext[tobeActiveList]).Refresh();
                if (alreadyActive)
                {
                    CCustomException exception = ExceptionHandler.CreateException(
                                    CCustomException.HRESULT.RADIOS_IMPORTED_ALREADY_REGISTERED, this.GetType().ToString(),
                                                            "BUTTON_IMPORT_Click", Environment.StackTrace);
                    // Each warning is built as a CCustomException and caught at once to read its
                    // ErrorID for ShowWarningDialog. The batch therefore keeps its valid additions
                    // instead of failing.
                    try { throw exception; }
                    catch (CCustomException ex)
                    {
                        uint error = ex.ErrorID;
                        ShowWarningDialog((int)error);
                    }
                }
                if (alreadyExists)
                {
                    CCustomException exception = ExceptionHandler.CreateException(
                                    CCustomException.HRESULT.RADIOS_IMPORTED_DUPLICATE, this.GetType().ToString(),
                                                            "BUTTON_IMPORT_Click", Environment.StackTrace);
                    try { throw exception; }
                    catch (CCustomException ex)
                    {
                        uint error = ex.ErrorID;
                        ShowWarningDialog((int)error);
                    }
                }
                if (tMessageShow)
                {
                    CCustomException exception = ExceptionHandler.CreateException(
                    CCustomException.HRESULT.T32_EXCEED_RADIOALLOWED, this.GetType().ToString(),
                    "BUTTON_IMPORT_Click", Environment.StackTrace);
                    try { throw exception; }
                    catch (CCustomException ex)
                    {
                        uint error = ex.ErrorID;
                        ShowWarningDialog((int)error);
                    }
                }
            }
            finally { ValidateRegisterButton(); SetCursorToDefault(); }
        }

        public override bool AllowNextClick()
        {
            return RegisterButtonAllowedNow();
        }

        public override string NextButtonLabel()
        {
            return GetResource("BUTTON_REGISTER");
        }

        public override WizPage GenerateNextPage()
        {
            // The next page receives the shared Requests table plus this page's ActionType and
            // PagePurpose. ForwardRequest fills the table with the values it needs.
            WizPage nextPage = new RegisteringDevices(GetParentWizardForm(), Requests);
            nextPage.ActionType = ActionType;
            nextPage.PagePurpose = PagePurpose;
            return nextPage;
        }

        public override void ForwardRequest()
        {
            MakeRequest("ActivationID", AID);
            MakeRequest("Total_Purchased", totalPurchased);
            // Passes the list object itself, not a copy, so later edits to tobeActiveList are
            // visible through the request.
            MakeRequest("RadioSN", tobeActiveList);
        }

        public override void ProcessRequest(Hashtable prevRequests)
        {
            AID = (string)GetRequest(prevRequests, "ActivationID");
            // Marks the page as not yet processed while its inputs are being reloaded.
            IsRequestProcessed = false;
            totalPurchased = (string)GetRequest(prevRequests, "Total_Purchased");
            // Unboxing cast: the earlier page must have stored an int under this key.
            numAvailable = (int)GetRequest(prevRequests, "NUMBER_AVAILABLE");
            SetCursorToWait();
            try
            {
                List<CLicenseItem> radioInfo;
                CLicenseManager mgr = new CLicenseManager();
                mgr.RetrieveLicenseInfo(AID, out radioInfo);
                // Rebuilt on each call from the license manager's items for AID, keeping only each
                // item's RadioSN.
                RegisteredRSN = new List<string>();
                foreach (CLicenseItem c in radioInfo)
                    RegisteredRSN.Add(c.RadioSN);
            }
            finally { SetCursorToDefault(); }
        }

        private bool IsT24Decimal(char ch)
        {
            // Compares the UTF-16 code against the ASCII range 48–57, the characters '0' to '9'.
            int nAscII = Convert.ToInt32(ch);
            bool isT24 = (nAscII >= 48 && nAscII <= 57);
            return isT24;
        }

        private bool IsT25UpAlphaNum(char ch)
        {
            // Accepts ASCII digits (48–57) or uppercase letters A–Z (65–90). Lowercase and
            // non-ASCII letters are rejected.
            int nAscII = Convert.ToInt32(ch);
            bool isT25 = false;
            if (nAscII >= 48 && nAscII <= 57)
                isT25 = true;
            if (nAscII >= 65 && nAscII <= 90)
                isT25 = true;
            return isT25;
        }

        private bool IsT26UpAlphaZ(char ch)
        {
            // Accepts only ASCII uppercase letters A–Z (65–90).
            int nAscII = Convert.ToInt32(ch);
            bool isT26 = false;
            if (nAscII >= 65 && nAscII <= 90)
                isT26 = true;
            return isT26;
        }

        /// <summary>
        /// Accepts exactly 10 characters: three digits, one uppercase letter or digit, two
        /// uppercase letters, then four uppercase letters or digits. "123ABC4D5E" passes.
        /// "123abc4d5e" fails at index 3, because 'a' is outside both accepted ranges.
        /// </summary>
        private bool ValidateRSNFormat(string SerNum)
        {
            bool isValidSerFormat = false;
            int iChars = SerNum.Length;
            if (iChars != 10)
            {   // length != 10 anyway
                return isValidSerFormat;
            }
            else if (!IsT24Decimal(SerNum[0]))
            {    // lookup type 24
                return isValidSerFormat;
            }
            else if (!IsT24Decimal(SerNum[1]))
            {  // lookup type 24
                return isValidSerFormat;
            }
            else if (!IsT24Decimal(SerNum[2]))
            {  // lookup type 24
                return isValidSerFormat;
            }
            else if (!IsT25UpAlphaNum(SerNum[3]))
            {  // lookup type 25
                return isValidSerFormat;
            }
            else if (!IsT26UpAlphaZ(SerNum[4]))
            {  // lookup type 26
                return isValidSerFormat;
            }
            else if (!IsT26UpAlphaZ(SerNum[5]))
            {  // lookup type 26
                return isValidSerFormat;
            }
            else if (!IsT25UpAlphaNum(SerNum[6]))
            {  // lookup type 25
                return isValidSerFormat;
            }
            else if (!IsT25UpAlphaNum(SerNum[7]))
            {  // lookup type 25
                return isValidSerFormat;
            }
            else if (!IsT25UpAlphaNum(SerNum[8]))
            {  // lookup type 25
                return isValidSerFormat;
            }
            else if (!IsT25UpAlphaNum(SerNum[9]))
            {  // lookup type 25
                return isValidSerFormat;
            }
            return true;
        }
    }
}
