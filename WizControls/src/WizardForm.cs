/*
 * Hosts a multi-page wizard in a fixed dialog: WizPage controls are kept in a linked list, and the
 * node currPageLocation marks the page shown in activePanel. Continue asks the current page to
 * generate its successor (or closes the form on the last page), appends it or replaces a diverging
 * tail, and forwards the current page's Requests into the next page's ProcessRequest. LoadPanel
 * then swaps the page in and sets button state, captions and positions. Back and named navigation
 * move currPageLocation to an earlier node, optionally trimming later nodes and reloading from the
 * predecessor's Requests. Device and region work goes through callbacks the host assigns, and
 * these are copied onto every wizard this form creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using resource_handler;
using RegistryAccess;
using custom_message;
using custom_exception;
using ContextHelp;
using System.Resources;
using form_template;

namespace WizControls
{
    public class WizardForm : CFormTemplate
    {
        #region delegateDeclarations
        /// <summary>
        /// Callback signatures the host implements; the form only invokes whatever has been
        /// assigned through the matching properties.
        /// </summary>
        public delegate void GetConnectedDeviceDelegate(out Dictionary<string, string> devices);
        public delegate void EnableDeviceDelegate(string IP, string RSN, Dictionary<string, string> dictFeatures);
        public delegate void DisableDeviceDelegate(string IP, string RSN, string AID, string FeatGroupId);
        public delegate void GetRegionDelegate(out string RegionCode);
        #endregion

        #region memberVariables
        //Get Connected Device Delegate and Wrapper
        private GetConnectedDeviceDelegate DeviceList;
        //Enable Features Delegate and Wrapper
        private EnableDeviceDelegate EnableDeviceFeature;
        //Disable Features Delegate and Wrapper
        private DisableDeviceDelegate DisableDeviceFeature;
        //Get Region Delegate and Wrapper
        private GetRegionDelegate GetRegion;
        /// <summary>
        /// Pages in the order they were reached; a node's Previous supplies the Requests used to
        /// reload it, and GoToNextPage may cut the tail when the generated successor differs.
        /// </summary>
        private LinkedList<WizPage> wizPages;
        /// <summary>
        /// Node of the page currently shown; null until SetFirstPage runs, and LoadPanel() and
        /// WizardForm_Shown dereference it.
        /// </summary>
        private LinkedListNode<WizPage> currPageLocation;
        private CResourceHandler resourceHandler;
        /// <summary>
        /// Starts as the constructor argument, may be replaced by the stored selection in
        /// GetLanguageSettings, and is passed on to wizards created by GetNewWizardForm and
        /// GetNewChildWizardForm.
        /// </summary>
        private string currentLanguage;
        private bool isRightToLeft;
        private ILanguageSettings languageSettings;
        private ArrayList prefLanguagesList;
        private CContextHelp contextHelp;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel activePanel;
        private BorderPanel backgroundPanel;
        private CustomPanel customPanel1;
        private System.Windows.Forms.Button BUTTON_CANCEL;
        private System.Windows.Forms.Button BUTTON_BACK;
        private System.Windows.Forms.Button BUTTON_CONTINUE;
        private System.Windows.Forms.Button BUTTON_HELP;
        #endregion

        /// <summary>
        /// Assigning a property replaces the stored callback; GetConnectedDevice and the other
        /// wrappers invoke the field directly, so each callback must be set before its wrapper is
        /// called.
        /// </summary>
        public GetConnectedDeviceDelegate ConnectedDeviceFunction
        {
            get { return DeviceList; }
            set { DeviceList = value; } 
        }

        public EnableDeviceDelegate EnableDeviceFunction
        {
            get { return EnableDeviceFeature; }
            set { EnableDeviceFeature = value; }
        }

        public DisableDeviceDelegate DisableDeviceFunction
        {
            get { return DisableDeviceFeature; }
            set { DisableDeviceFeature = value; }
        }

        public GetRegionDelegate RegionFunction
        {
            get { return this.GetRegion; }
            set { this.GetRegion = value; }
        }

        /// <summary>
        /// Order matters here: the resource handler is stored before GetResource reads MIRRORED,
        /// Mirrored is set before InitializeComponent builds the controls, and LoadControlText runs
        /// only once the controls exist. Any MIRRORED value other than exactly "1" leaves the
        /// layout left-to-right, while a missing or empty value makes GetResource throw.
        /// </summary>
        public WizardForm(CResourceHandler resHandler, string currentLangID, ILanguageSettings languageSettings, CContextHelp contextSensitiveHelp)
        {
            try
            {
                //keep track of the current language
                currentLanguage = currentLangID;
                this.languageSettings = languageSettings;
                this.resourceHandler = resHandler;
                this.contextHelp = contextSensitiveHelp;
                //check whether the layout is mirrored
                string mirrored = GetResource("MIRRORED");
                isRightToLeft = (mirrored.Equals("1")) ? true : false;
                Mirrored = isRightToLeft;
                //populate control variables
                InitializeComponent();
                GetLanguageSettings();
                //Load in all strings and captions
                LoadControlText(this, null);
                wizPages = new LinkedList<WizPage>();
                currPageLocation = null;
            }
            catch (CCustomException myException)
            {
                throw myException;
            }
            catch (Exception exception)
            {
                // Exceptions that already carry an error ID pass through unchanged; others get a
                // fixed numeric prefix and a bar added to Source before being rethrown, e.g.
                // Source "System" becomes "3616| System".
                if (CCustomException.CheckErrorIDExsists(exception))
                {
                    CCustomException.Rethrow(exception);
                }
                else
                {
                    exception.Source = 3616u.ToString(CultureInfo.InvariantCulture) + "| " + exception.Source;
                    CCustomException.Rethrow(exception);
                }
            }
        }

        //Get the languages available on the system and the selected language
        private void GetLanguageSettings()
        {
            // cultureNames is filled by GetLanguageChoices but not kept; GetLanguageSelection may
            // overwrite currentLanguage through the ref argument.
            prefLanguagesList = new ArrayList();
            ArrayList cultureNames = new ArrayList();
            languageSettings.GetLanguageChoices(ref prefLanguagesList, ref cultureNames);
            languageSettings.GetLanguageSelection(ref currentLanguage);
        }

        //With existing logic, the order of the buttons must be cancel back continue on the screen
        //This function will reorder the buttons if one or more of them is hidden
        private void RepositionButtons()
		{
			Button leftButton;
			Button centerButton;
			Button rightButton;
			// When the form is visible, the visible buttons are packed right to left in the order
			// Cancel, Continue, Back, and hidden ones are skipped. Before the form is shown, only
			// Cancel and Continue are positioned. If Cancel is hidden, Continue and Back are
			// placed without checking their own visibility.
			if (Visible)
			{
				if (BUTTON_CANCEL.Visible)
				{
					leftButton = BUTTON_CANCEL;

					if (BUTTON_CONTINUE.Visible)
					{
						centerButton = BUTTON_CONTINUE;

						if (BUTTON_BACK.Visible)
							rightButton = BUTTON_BACK;
						else
							rightButton = null;
					}
					else
					{
						centerButton = BUTTON_BACK;
						rightButton = null;
					}
				}

				else
				{
					leftButton = BUTTON_CONTINUE;
					centerButton = BUTTON_BACK;
					rightButton = null;
				}
			}
			else
			{
				leftButton = BUTTON_CANCEL;
				centerButton = BUTTON_CONTINUE;
				rightButton = null;
			}
			
			int x;
			int center;
			int right;
			
			// The first button is flush with activePanel's right edge, and each following one sits
			// 12 px to its left. With activePanel at X 22, width 461 and 75 px buttons: 22 + 461 -
			// 75 = 408, then 408 - 75 - 12 = 321, then 321 - 75 - 12 = 234, which matches the
			// designer positions of Cancel, Continue and Back.
			x = activePanel.Location.X + activePanel.Width - leftButton.Width;
			leftButton.Location = new Point(x, leftButton.Location.Y);
			
			center = x - centerButton.Width - 12;
			centerButton.Location = new Point(center, centerButton.Location.Y);
			
			// A third button is set only when the form is visible and Cancel, Continue and Back
			// are all visible.
			if(rightButton != null)
			{
				right = center - rightButton.Width - 12;
				rightButton.Location = new Point(right, rightButton.Location.Y);
			}
		}

        #region loadText     
        //Loads captions and alias'd strings for every control at runtime
        private void LoadControlText(Object sender, WizPage wizPage)
        {
            try
            {
                // Only the direct children of sender are visited, so controls nested in other
                // containers keep their designer text. Text is looked up by the control's Name,
                // which means a control's name is also its resource key.
                Control control = (Control)sender;
                //Loop through all controls
                Control.ControlCollection controlCollection = control.Controls;
                foreach (Control childControl in controlCollection)
                {
                    //Get and set name
                    string childControlType = childControl.GetType().ToString();
                    // Matches the exact runtime type name, so a class derived from Label or Button
                    // falls through and its text is left unchanged.
                    switch (childControlType)
                    {
                        case "System.Windows.Forms.Label":
                            childControl.Text = resourceHandler.GetString(childControl.Name);
                            break;
                        case "System.Windows.Forms.Button":
                            childControl.Text = resourceHandler.GetString(childControl.Name);
                            // When a page is given, the three navigation buttons take the page's
                            // own labels instead of the resource strings; other buttons keep the
                            // resource text.
                            if (wizPage != null)
                            {
                                if (childControl.Name.Equals("BUTTON_BACK"))
                                {
                                    childControl.Text = wizPage.BackButtonLabel();
                                }
                                else if (childControl.Name.Equals("BUTTON_CONTINUE"))
                                {
                                    childControl.Text = wizPage.NextButtonLabel();
                                }
                                else if (childControl.Name.Equals("BUTTON_CANCEL"))
                                {
                                    childControl.Text = wizPage.CancelButtonLabel();
                                }
                            }
                            break;
                        case "System.Windows.Forms.ListBox":
                            break;

                    }
                    //Load the captions of the page's own controls
                    if (wizPage != null)
                        LoadControlText(wizPage, null);
                }
            }
            catch (CCustomException myException)
            {
                throw myException;
            }
            catch (Exception exception)
            {
                if (CCustomException.CheckErrorIDExsists(exception))
                {
                    CCustomException.Rethrow(exception);
                }
                else
                {
                    exception.Source = 3616u.ToString(CultureInfo.InvariantCulture) + "| " + exception.Source;
                    CCustomException.Rethrow(exception);
                }
            }
        }
        #endregion

        #region editPages

        //removes the last wizPage in the linked list
        private void DeleteLastPage()
        {
            // LinkedList.RemoveLast throws InvalidOperationException on an empty list.
            wizPages.RemoveLast();
        }

        //delete pages after the wizPage in question
        private void DeletePagesAfter(LinkedListNode<WizPage> pageNodeToDeleteAfter)
        {
            // Trims from the tail until the given node is last and leaves the nodes before it
            // untouched; a null node, as returned by a failed Find, does nothing. Example: with
            // pages A B C D and node B, the list becomes A B.
            if (pageNodeToDeleteAfter != null)
            {
                while (pageNodeToDeleteAfter.Next != null)
                {
                    DeleteLastPage();
                }
            }
        }

        //overloaded method of the above function
        public void DeletePagesAfter(WizPage pageToDeleteAfter)
        {
            // Find returns the first node holding this page, or null if the page is not in the
            // list.
            LinkedListNode<WizPage> pageNode = wizPages.Find(pageToDeleteAfter);
            DeletePagesAfter(pageNode);
        }
        #endregion

        #region helperMethods
        //Gets the resource value for a given name
        public string GetResource(string resourceName)
        {
            // A null or empty value is treated as a missing resource and raised as a
            // CCustomException naming the handler and form types, so callers never receive an
            // empty string.
            string resourceValue = resourceHandler.GetString(resourceName);
            //Check for empty resource
            if (string.IsNullOrEmpty(resourceValue))
            {
                CCustomException ex = new CCustomException(1628u,
                      resourceHandler.GetType().ToString(),this.GetType().ToString(), Environment.StackTrace);
                throw ex;
            }
            else
            {
                return resourceValue;
            }
        }

        public Dictionary<string, string> GetConnectedDevice()
        {
            Dictionary<string, string> dictDevices;
            // The host callback fills the dictionary through the out parameter, and its result is
            // returned as is.
            this.DeviceList(out dictDevices);
            return dictDevices;
        }

        public void EnableFeature(string IP, string RSN, Dictionary<string, string> dictFeatures)
        {
            this.EnableDeviceFeature(IP, RSN, dictFeatures);
        }

        public void DisableFeature(string IP, string RSN, string AID, string FeatGroupId)
        {
            this.DisableDeviceFeature(IP, RSN, AID, FeatGroupId);
        }

        public string GetRegionCode()
        {
            string sRegionCode;
            this.GetRegion(out sRegionCode);
            // Keeps at most the first two characters: "ABCD" becomes "AB", while "A" or "" is
            // returned unchanged.
            if (sRegionCode.Length > 2)
                sRegionCode = sRegionCode.Substring(0, 2);
            return sRegionCode;
        }
        #endregion

        public WizardForm GetNewWizardForm()
        {
            WizardForm newWizardForm = new WizardForm(resourceHandler, currentLanguage, languageSettings, contextHelp);
            // The new form's callback fields start null, so += here just copies this form's
            // callbacks and the new wizard reaches the same device and region handlers. It also
            // shares the resource handler, language and help objects.
            newWizardForm.ConnectedDeviceFunction += this.ConnectedDeviceFunction;
            newWizardForm.EnableDeviceFunction += this.EnableDeviceFunction;
            newWizardForm.DisableDeviceFunction += this.DisableDeviceFunction;
            newWizardForm.RegionFunction += this.RegionFunction;
            return newWizardForm;
        }

        public ChildWizardForm GetNewChildWizardForm(ChildWizardForm.AddStringsDelegate stringsFunction)
        {
            // Same wiring as GetNewWizardForm, but builds a ChildWizardForm that also receives the
            // strings callback.
            ChildWizardForm newWizardForm = new ChildWizardForm(resourceHandler, currentLanguage, languageSettings, contextHelp, stringsFunction);
            newWizardForm.ConnectedDeviceFunction += this.ConnectedDeviceFunction;
            newWizardForm.EnableDeviceFunction += this.EnableDeviceFunction;
            newWizardForm.DisableDeviceFunction += this.DisableDeviceFunction;
            newWizardForm.RegionFunction += this.RegionFunction;
            return newWizardForm;
        }

        //reload the page a node refers to
        //used for reinitializing pages/data when we go back or revert to continuous page
        public void ReloadPage(LinkedListNode<WizPage> pageNode)
        {
            if (pageNode != null)
            {
                // A page is reloaded from the Requests of the page before it, and the first page
                // gets null; the cast gives that null a Hashtable type.
                if (pageNode.Previous != null)
                    pageNode.Value.ReloadPage(pageNode.Previous.Value.Requests);
                else
                    pageNode.Value.ReloadPage((Hashtable)null);
            }
        }

        //find the node with the given page name
        public LinkedListNode<WizPage> FindNodeByPageName(string pageName)
        {
            // Linear scan from the first page: the first node whose PageName matches is returned,
            // or null when none does, which GoToPage then ignores.
            LinkedListNode<WizPage> pageNode = wizPages.First;
            bool found = false;
            while (!found && pageNode != null)
            {
                if (pageNode.Value.PageName == pageName)
                    found = true;
                else
                    pageNode = pageNode.Next;
            }

            return pageNode;
        }

        //angular navigation through the wizard form
        //navigates to a wizpage Node
        public void GoToPage(LinkedListNode<WizPage> targetPageNode, bool deletePagesAfterTarget, bool reloadTarget)
        {
            // A null target is ignored. Trimming happens before the reload, and LoadPanel runs
            // last so the buttons reflect the target page.
            if (targetPageNode != null)
            {
                currPageLocation = targetPageNode;
                if (deletePagesAfterTarget)
                    DeletePagesAfter(currPageLocation);
                if (reloadTarget)
                    ReloadPage(currPageLocation);
                LoadPanel();
            }
        }

        //navigates to a wizpage Node given the name of the page
        public void GoToPage(string targetPageName, bool deletePagesAfterTarget, bool reloadTarget)
        {
            LinkedListNode<WizPage> targetNode = FindNodeByPageName(targetPageName);
            GoToPage(targetNode, deletePagesAfterTarget, reloadTarget);
        }

        //navigates to the node that comes before the given wizpage
        public void GoToPreviousPage(WizPage currPage, bool deletePagesAfterPrev, bool reloadTarget)
        {
            if (currPage != null)
            {
                // Navigation does not move when the page is not in the list or is the first one,
                // because GoToPage ignores a null Previous.
                LinkedListNode<WizPage> currNode = wizPages.Find(currPage);
                if (currNode != null)
                    GoToPage(currNode.Previous, deletePagesAfterPrev, reloadTarget);
            }
        }

        //navigates to the node that comes after the current wizPage
        public void GoToNextPage()
        {
            if(currPageLocation != null)
                GoToNextPage(currPageLocation.Value);
        }

        //same as previous function, but accepts a Nodes wizPage directly instead of the node itself
        public void GoToNextPage(WizPage currPage)
        {
            if (currPage != null)
            {
                // On a non-last page, the generated successor is compared by PageName with the
                // existing next node. Example: with list A B C and current page A, generating B
                // keeps B and C, while generating X removes B and C and appends X.
                LinkedListNode<WizPage> currNode = wizPages.Find(currPage);
                bool deletedNodes = false;
                if (currNode != null)
                {
                    //if the node isn't the last node
                    if (!(currPage.IsLastPage()))
                    {
                        //generate the next node
                        WizPage generatedNextPage = currPage.GenerateNextPage();
                        //if the next node isn't the same as the generated node, delete all pages after the current node
                        if (currNode.Next != null)
                        {
                            // Pages are compared by name, not identity, so a matching name keeps
                            // the existing node and discards the newly generated page.
                            if (!generatedNextPage.PageName.Equals(currNode.Next.Value.PageName))
                            {
                                while (currNode.Next != null)
                                {
                                    wizPages.Remove(currNode.Next);
                                }
                            }
                        }
                        //if there is not a next node, add the newly generated node
                        //this function can be called either by the continue button, or when a different page
                        //needs to be dynamically loaded in - such as in the case of needing to load the cs key page
                        //the conditional above takes care of calling this function again whenever we dynamically load
                        //a page incorrectly, it will delete the page and reload it again
                        if (currNode.Next == null)
                        {
                            // A freshly appended successor clears IsRequestProcessed, so the block
                            // below always forwards the requests into it.
                            wizPages.AddLast(generatedNextPage);
                            currPage.IsRequestProcessed = false;
                        }

                        // The current page's requests are sent on once per new successor; on a
                        // return visit, only a next page marked ShouldAlwaysRefresh reprocesses
                        // them.
                        if (!currPage.IsRequestProcessed)
                        {
                            //the next node is now defined
                            //load the page and pass in the request hash
                            WizPage nextPage = currNode.Next.Value;
                            if (nextPage != null)
                            {
                                currPage.ForwardRequest();
                                // A LoadFirst page is shown and repainted before ProcessRequest
                                // runs, so it is already on screen during the processing.
                                if (nextPage.LoadFirst)
                                {
                                    LoadPanel(nextPage);
                                    this.Refresh();
                                }

                                // ProcessRequest reports through deletedNodes whether it changed
                                // the list. When it did, currPageLocation is not advanced, and
                                // LoadPanel shows whatever node currPageLocation already points
                                // at.
                                nextPage.ProcessRequest(currPage.Requests, out deletedNodes);
                                currPage.IsRequestProcessed = true;
                            }
                        }
                        else
                        {
                            WizPage nextPage = currNode.Next.Value;
                            if (nextPage != null)
                            {
                                if (nextPage.ShouldAlwaysRefresh)
                                {
                                    currPage.ForwardRequest();
                                    nextPage.ProcessRequest(currPage.Requests, out deletedNodes);
                                }
                            }
                        }

                        //finally, load the next panel
                        if (!deletedNodes)
                        {
                            currPageLocation = currNode.Next;
                        }
                        LoadPanel();
                    }
                    else
                    {
                        // On the last page, Continue ends the wizard: both navigation buttons are
                        // disabled and the form is closed.
                        BUTTON_CONTINUE.Enabled = false;
                        BUTTON_BACK.Enabled = false;
                        this.Close();
                    }
                }
            }
        }

        //call this function to start the wizard off
        public void SetFirstPage(WizPage page)
        {
            // Appends rather than clearing, so it expects an empty list. The page is added to
            // activePanel here, and LoadPanel then clears the panel and re-adds it.
            wizPages.AddLast(page);
            currPageLocation = wizPages.Last;
            activePanel.Controls.Clear();
            activePanel.Controls.Add(page);
            LoadPanel();
        }

        #region panelMethods
        //re-enable the next button from another location - clicking something on the panel, timer expiration, etc
        public void EnableNextButton()
        {
            // Repositioned after every change, although RepositionButtons looks only at Visible,
            // not Enabled.
            BUTTON_CONTINUE.Enabled = true;
            RepositionButtons();
        }

        //re-disable the next button
        public void DisableNextButton()
        {
            BUTTON_CONTINUE.Enabled = false;
            RepositionButtons();
        }

        //stops the console from 'freezing up' during a dialog or an expensive function call
        public void SetCursorToWait()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        //if an important function call finishes or was canceled, make sure the cursor goes back to default
        public void SetCursorToDefault()
        {
            this.Cursor = Cursors.Default;
        }

        //show a warning window if something strange is going on
        public void ShowWarningDialog(int exceptionNum)
        {
            // Modal and owned by this form; the caller's number is passed through together with
            // the resource names DIALOG_WARNING and APP_NAME.
            CMsgDialog msgDialog = new CMsgDialog("DIALOG_WARNING", exceptionNum, null, true, resourceHandler, "APP_NAME");
            msgDialog.Owner = this;
            msgDialog.ShowDialog();
        }

        private void LoadPanel(WizPage page)
        {
            if (page != null)
            {
                // The old page goes first: removing it may still raise its handlers, which set
                // the buttons.
                activePanel.Controls.Clear();
                // Each page decides both whether a button is visible and whether it is enabled;
                // the help button is enabled exactly when it is visible.
                BUTTON_CONTINUE.Enabled = page.AllowNextClick();
                BUTTON_CONTINUE.Visible = !page.HideNextButton();
                BUTTON_BACK.Enabled = page.AllowBackClick();
                BUTTON_BACK.Visible = !page.HideBackButton();
                BUTTON_CANCEL.Enabled = page.AllowCancelClick();
                BUTTON_CANCEL.Visible = !page.HideCancelButton();
                BUTTON_HELP.Visible = !page.HideHelpButton();
                BUTTON_HELP.Enabled = !page.HideHelpButton();

                //Load in any custom labels
                LoadControlText(this, page);
                // Runs after LoadControlText because the buttons auto-size to their text, so their
                // widths are final only once the captions are set.
                RepositionButtons();

                // The page is added only after the buttons are configured, and then takes focus.
                activePanel.Controls.Add(page);
                page.Focus();
            }
        }

        //called from every event that may change the page
        private void LoadPanel()
        {
            // Shows the current node's page, so SetFirstPage must have run first.
            WizPage page = currPageLocation.Value;
            LoadPanel(page);
        }
        #endregion

        #region clickEvents
        /*
         * Click events
         */

        private void BUTTON_CANCEL_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BUTTON_BACK_Click(object sender, EventArgs e)
        {
            SetCursorToWait();
            try
            {
                // Four pages jump back to a fixed earlier page and drop every page after it; only
                // the two select-feature pages also reload the target. Any other page steps back
                // one node.
                if (currPageLocation != null)
                {
                    //handle special cases
                    if (currPageLocation.Value.PageName == "REGISTRATION_COMPLETE_PAGE")
                    {
                        GoToPage("EID_PAGE", true, false);
                    }
                    else if (currPageLocation.Value.PageName == "ACTIVATE_SELECT_FEATURES_PAGE")
                    {
                        GoToPage("CONNECTED_DEVICES_PAGE", true, true);
                    }
                    else if (currPageLocation.Value.PageName == "RETURN_SELECT_FEATURE_PAGE")
                    {
                        GoToPage("RETURN_CONNECTED_DEVICES_PAGE", true, true);
                    }
                    else if (currPageLocation.Value.PageName == "APPREGISTRATION_COMPLETE_PAGE")
                    {
                        GoToPage("APPEID_PAGE", true, false);
                    }
                    else
                    {
                        // If the step succeeded, currPageLocation now points at the previous page,
                        // so currPage and prevPage below refer to that page and its predecessor.
                        GoToPreviousPage(currPageLocation.Value, false, false);
                        //bridge the gap between going forward /reloading/going backward
                        WizPage currPage = currPageLocation.Value;
                        if (currPageLocation.Previous != null)
                        {
                            WizPage prevPage = currPageLocation.Previous.Value;
                            // A page marked ShouldAlwaysRefresh reprocesses its predecessor's
                            // requests on the way back; the deleted-nodes flag is ignored here.
                            if (currPage.ShouldAlwaysRefresh)
                            {
                                if (prevPage != null)
                                {
                                    if (prevPage.Requests != null)
                                    {
                                        bool dummy;
                                        currPage.ProcessRequest(prevPage.Requests, out dummy);
                                    }
                                }
                            }
                        }
                    }
                }
                // Shows the current page again after any reprocessing above; when no step
                // happened, this reloads the same page.
                LoadPanel();
            }
            finally
            {
                SetCursorToDefault();
            }
        }

        /// <summary>
        /// Virtual, so a derived form can change how Continue is handled; the finally block
        /// restores the cursor even if navigation throws.
        /// </summary>
        protected virtual void BUTTON_NEXT_Click(object sender, EventArgs e)
        {
            SetCursorToWait();
            try
            {
                GoToNextPage();
            }
            finally
            {
                SetCursorToDefault();
            }
        }

        private void BUTTON_HELP_Click(object sender, EventArgs e)
        {
            // The same fixed help topic opens for whichever page is shown, and nothing happens
            // before a first page exists.
            if (currPageLocation != null)
            {
                //open the appropriate help page
                string helpTopicFile = "Purch_App_Features/RegAppFeature.htm";
                contextHelp.ShowHelp(helpTopicFile);
            }
        }
        #endregion

        private void WizardForm_Shown(object sender, EventArgs e)
        {
            // Requires a page to be set before the form is shown; only EID_PAGE is given focus
            // again here.
            string currPageName = currPageLocation.Value.PageName;
            if (currPageName == "EID_PAGE")
            {
                WizPage page = currPageLocation.Value;
                page.Focus();
            }
        }

        #region auto-generatedCode
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only when disposing explicitly, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// activePanel spans X 22 to 483, and RepositionButtons aligns to that right edge. Controls
        /// added first sit on top of the z-order, so the full-size backgroundPanel, added last,
        /// stays behind the buttons and panels.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardForm));
            this.activePanel = new System.Windows.Forms.Panel();
            this.BUTTON_CANCEL = new System.Windows.Forms.Button();
            this.BUTTON_BACK = new System.Windows.Forms.Button();
            this.BUTTON_CONTINUE = new System.Windows.Forms.Button();
            this.BUTTON_HELP = new System.Windows.Forms.Button();
            this.customPanel1 = new WizControls.CustomPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.backgroundPanel = new WizControls.BorderPanel();
            this.customPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // activePanel
            // 
            this.activePanel.Location = new System.Drawing.Point(22, 54);
            this.activePanel.Name = "activePanel";
            this.activePanel.Size = new System.Drawing.Size(461, 286);
            this.activePanel.TabIndex = 7;
            // 
            // BUTTON_CANCEL
            // 
            this.BUTTON_CANCEL.AutoSize = true;
            this.BUTTON_CANCEL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BUTTON_CANCEL.BackColor = System.Drawing.Color.Transparent;
            this.BUTTON_CANCEL.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BUTTON_CANCEL.BackgroundImage")));
            this.BUTTON_CANCEL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BUTTON_CANCEL.FlatAppearance.BorderSize = 0;
            this.BUTTON_CANCEL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BUTTON_CANCEL.ForeColor = System.Drawing.Color.Black;
            this.BUTTON_CANCEL.Location = new System.Drawing.Point(408, 347);
            this.BUTTON_CANCEL.Margin = new System.Windows.Forms.Padding(0, 0, 19, 0);
            this.BUTTON_CANCEL.MinimumSize = new System.Drawing.Size(75, 27);
            this.BUTTON_CANCEL.Name = "BUTTON_CANCEL";
            this.BUTTON_CANCEL.Size = new System.Drawing.Size(75, 27);
            this.BUTTON_CANCEL.TabIndex = 8;
            this.BUTTON_CANCEL.UseVisualStyleBackColor = false;
            this.BUTTON_CANCEL.Click += new System.EventHandler(this.BUTTON_CANCEL_Click);
            // 
            // BUTTON_BACK
            // 
            this.BUTTON_BACK.AutoSize = true;
            this.BUTTON_BACK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BUTTON_BACK.BackColor = System.Drawing.Color.Transparent;
            this.BUTTON_BACK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BUTTON_BACK.BackgroundImage")));
            this.BUTTON_BACK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BUTTON_BACK.FlatAppearance.BorderSize = 0;
            this.BUTTON_BACK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BUTTON_BACK.ForeColor = System.Drawing.Color.Black;
            this.BUTTON_BACK.Location = new System.Drawing.Point(234, 347);
            this.BUTTON_BACK.Margin = new System.Windows.Forms.Padding(0, 0, 12, 0);
            this.BUTTON_BACK.MinimumSize = new System.Drawing.Size(75, 27);
            this.BUTTON_BACK.Name = "BUTTON_BACK";
            this.BUTTON_BACK.Size = new System.Drawing.Size(75, 27);
            this.BUTTON_BACK.TabIndex = 9;
            this.BUTTON_BACK.UseVisualStyleBackColor = false;
            this.BUTTON_BACK.Click += new System.EventHandler(this.BUTTON_BACK_Click);
            // 
            // BUTTON_CONTINUE
            // 
            this.BUTTON_CONTINUE.AutoSize = true;
            this.BUTTON_CONTINUE.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BUTTON_CONTINUE.BackColor = System.Drawing.Color.Transparent;
            this.BUTTON_CONTINUE.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BUTTON_CONTINUE.BackgroundImage")));
            this.BUTTON_CONTINUE.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BUTTON_CONTINUE.FlatAppearance.BorderSize = 0;
            this.BUTTON_CONTINUE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BUTTON_CONTINUE.ForeColor = System.Drawing.Color.Black;
            this.BUTTON_CONTINUE.Location = new System.Drawing.Point(321, 347);
            this.BUTTON_CONTINUE.Margin = new System.Windows.Forms.Padding(0, 0, 12, 0);
            this.BUTTON_CONTINUE.MinimumSize = new System.Drawing.Size(75, 27);
            this.BUTTON_CONTINUE.Name = "BUTTON_CONTINUE";
            this.BUTTON_CONTINUE.Size = new System.Drawing.Size(75, 27);
            this.BUTTON_CONTINUE.TabIndex = 10;
            this.BUTTON_CONTINUE.UseVisualStyleBackColor = false;
            this.BUTTON_CONTINUE.Click += new System.EventHandler(this.BUTTON_NEXT_Click);
            // 
            // BUTTON_HELP
            // 
            this.BUTTON_HELP.BackColor = System.Drawing.Color.Transparent;
            this.BUTTON_HELP.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BUTTON_HELP.BackgroundImage")));
            this.BUTTON_HELP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BUTTON_HELP.FlatAppearance.BorderSize = 0;
            this.BUTTON_HELP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BUTTON_HELP.ForeColor = System.Drawing.Color.Black;
            this.BUTTON_HELP.Location = new System.Drawing.Point(22, 347);
            this.BUTTON_HELP.Margin = new System.Windows.Forms.Padding(0);
            this.BUTTON_HELP.Name = "BUTTON_HELP";
            this.BUTTON_HELP.Size = new System.Drawing.Size(75, 27);
            this.BUTTON_HELP.TabIndex = 11;
            this.BUTTON_HELP.UseVisualStyleBackColor = false;
            this.BUTTON_HELP.Click += new System.EventHandler(this.BUTTON_HELP_Click);
            // 
            // customPanel1
            // 
            this.customPanel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("customPanel1.BackgroundImage")));
            this.customPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.customPanel1.Controls.Add(this.pictureBox1);
            this.customPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.customPanel1.Location = new System.Drawing.Point(0, 0);
            this.customPanel1.Name = "customPanel1";
            this.customPanel1.PageEndColor = System.Drawing.Color.WhiteSmoke;
            this.customPanel1.PageStartColor = System.Drawing.Color.LightGray;
            this.customPanel1.Size = new System.Drawing.Size(511, 45);
            this.customPanel1.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(443, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(56, 47);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // backgroundPanel
            // 
            this.backgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backgroundPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.backgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.backgroundPanel.Margin = new System.Windows.Forms.Padding(0);
            this.backgroundPanel.Name = "backgroundPanel";
            this.backgroundPanel.Size = new System.Drawing.Size(511, 388);
            this.backgroundPanel.TabIndex = 1;
            // 
            // WizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(511, 388);
            this.ControlBox = false;
            this.Controls.Add(this.BUTTON_HELP);
            this.Controls.Add(this.BUTTON_CONTINUE);
            this.Controls.Add(this.BUTTON_BACK);
            this.Controls.Add(this.BUTTON_CANCEL);
            this.Controls.Add(this.activePanel);
            this.Controls.Add(this.customPanel1);
            this.Controls.Add(this.backgroundPanel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "WizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "";
            this.Shown += new System.EventHandler(this.WizardForm_Shown);
            this.customPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
