/*
 * xUnit tests that drive WizardForm page flows through the Wizard harness: registering features
 * against an EID, viewing registered devices, returning and activating features, and the app
 * feature flow. Each test starts the wizard on a first page and steps with Continue and Back. It
 * then checks page names, button states and the error IDs that ContinueFails returns. Order lines
 * recorded through OrderLookup decide what an EID lookup finds, wizard.Devices holds the devices a
 * page can read, and wizard.Sent holds what reached the host.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using custom_exception;
using ValleNor;
using WizControls;
using Xunit;

namespace Tests
{
	/// <summary>
	/// xUnit never runs tests of one collection in parallel, and these tests record order lines
	/// through the static OrderLookup, so they belong to the "Serial" collection.
	/// </summary>
	[Collection("Serial")]
	public class WizardTests
	{
		/// <summary>
		/// The error ID ContinueFails is expected to return when no order line is recorded for the
		/// EID, cast to uint so it compares with that result.
		/// </summary>
		private const uint NO_FEATURES = (uint)CCustomException.HRESULT.CUSTOM_EID_ERROR_NO_HONEYWELL_OR_REGION_BRANDED_FEATURES_FOUND;

		[Fact]
		public void Navigation_ContinueBackCancelAndHelp()
		{
			using (Wizard wizard = new Wizard())
			{
				// Start takes a factory that builds the first page on the wizard's form, and that
				// first page hides Back.
				wizard.Start(form => new RegisterFirstPage(form, null));
				Assert.False(wizard.Button("BUTTON_BACK").Visible);
				Assert.Equal("Continue >", wizard.Button("BUTTON_CONTINUE").Text);
				// Continue sits 12 pixels left of Cancel: its right edge equals Cancel's left edge
				// minus 12.
				Assert.Equal(wizard.Button("BUTTON_CANCEL").Left - 12, wizard.Button("BUTTON_CONTINUE").Right);
				wizard.Continue();
				Assert.Equal("EID_PAGE", wizard.Page.PageName);
				Assert.Equal(WizConst.ACTION_TYPE.REGISTER, wizard.Page.ActionType);
				Assert.True(wizard.Button("BUTTON_BACK").Visible);
				Assert.False(wizard.Button("BUTTON_CONTINUE").Enabled);

				wizard.Back();
				Assert.Equal("REGISTER_FIRST_PAGE", wizard.Page.PageName);
				wizard.Button("BUTTON_HELP").PerformClick();
				// Help opens the topic of the page shown, here the first register page.
				Assert.Equal(new[] { "Purch_App_Features/RegAppFeature.htm" }, wizard.ContextHelp.Topics);
				wizard.Button("BUTTON_CANCEL").PerformClick();
				Assert.False(wizard.Form.Visible);
			}
		}

		[Fact]
		public void Register_UnpaidEntitlementFailsBackOnTheEIDPage()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.Start(form => new RegisterFirstPage(form, null));
				wizard.Continue();
				RichTextBox eid = wizard.Control<RichTextBox>("EID_ENTER");
				eid.Text = "eid-1!";
				// The EID field rewrites what is typed: "eid-1!" reads back as "EID-1",
				// upper-cased with the "!" dropped, and Continue becomes enabled.
				Assert.Equal("EID-1", eid.Text);
				Assert.True(wizard.Button("BUTTON_CONTINUE").Enabled);
				// No order line is recorded for EID-1 in this test, so continuing fails with
				// NO_FEATURES and the wizard stays on the EID page.
				Assert.Equal(NO_FEATURES, wizard.ContinueFails());
				Assert.Equal("EID_PAGE", wizard.Page.PageName);
			}
		}
	
		/// <summary>
		/// Register as far as the EID page, with a test's order line recorded.
		/// </summary>
		private static void ToSelectFeature(Wizard wizard, Hashtable requests, string product = "EM_APP_FLTMGT")
		{
			// The 5 and 3 of this order line appear reversed in the feature grid, as cells "3"
			// then "5".
			OrderLookup.RecordOrderLine("EID-1", "AID-1", product, 5, 3);
			wizard.Start(form => new RegisterFirstPage(form, requests));
			wizard.Continue();
			wizard.Control<RichTextBox>("EID_ENTER").Text = "EID-1";
		}

		[Fact]
		public void Register_OrderRulesOfTheFeatureList()
		{
			using (Wizard wizard = new Wizard())
			{
				ToSelectFeature(wizard, null);
				wizard.Continue();
				Assert.Equal("SELECT_FEATURE_PAGE", wizard.Page.PageName);
				DataGridView grid = wizard.Control<DataGridView>("DG_FEATURE_SELECTION");
				// The first row holds the activation ID, the display name of "EM_APP_FLTMGT", then
				// the order line's 3 and 5.
				Assert.Equal(new object[] { "AID-1", "Fleet Management", "3", "5" },
					new[] { grid.Rows[0].Cells[0].Value, grid.Rows[0].Cells[1].Value, grid.Rows[0].Cells[2].Value, grid.Rows[0].Cells[3].Value });

				wizard.Back();
				// With the region set to "NA" the same order line no longer matches, and Continue
				// fails with a region mismatch.
				wizard.Region = "NA";
				Assert.Equal((uint)CCustomException.HRESULT.CUSTOM_EID_ERROR_FEATURE_REGION_MISMATCH, wizard.ContinueFails());
				Assert.Equal("EID_PAGE", wizard.Page.PageName);
			}
			using (Wizard wizard = new Wizard())
			{
				// With "EM_UNKNOWN" as the ordered product, continuing from the EID page fails
				// with the null native tag error.
				ToSelectFeature(wizard, null, "EM_UNKNOWN");
				Assert.Equal((uint)CCustomException.HRESULT.CUSTOM_EID_ERROR_FEATURE_NATIVE_CPTAG_RETRIEVED_AS_NULL, wizard.ContinueFails());
			}
			using (Wizard wizard = new Wizard())
			{
				// A FEATURE_FILTER_LIST request naming the ordered product makes the EID page
				// report it as already purchased but not activated.
				ToSelectFeature(wizard, new Hashtable { { "FEATURE_FILTER_LIST", new List<string> { "EM_APP_FLTMGT" } } });
				Assert.Equal((uint)CCustomException.HRESULT.CUSTOM_EID_ERROR_FLEX_FEATURE_ALREADY_PURCHASED_BUT_NOT_ACTIVATED, wizard.ContinueFails());
			}
		}

		[Fact]
		public void Register_SerialNumbersThenTheLicenceServerRefuses()
		{
			using (Wizard wizard = new Wizard())
			{
				ToSelectFeature(wizard, null);
				wizard.Continue();
				// Selecting the first grid row chooses the feature; the serial number page then
				// starts with Continue disabled until a serial is added.
				wizard.Control<DataGridView>("DG_FEATURE_SELECTION").Rows[0].Selected = true;
				wizard.Continue();
				Assert.Equal("ADD_SERIAL_NUMBER_PAGE", wizard.Page.PageName);
				Assert.False(wizard.Button("BUTTON_CONTINUE").Enabled);

				RichTextBox serial = wizard.Control<RichTextBox>("RADIO_SERIAL_NUMBER");
				Button add = wizard.Control<Button>("BUTTON_SERIAL_ADD");
				ListBox list = wizard.Control<ListBox>("LV_RADIO_IDENTIFIER");
				serial.Text = "1234560001";
				// The all-digit "1234560001" is refused with INVALID_INPUT_TYPE, while
				// "123abc0001" is accepted and listed upper-cased.
				Assert.Equal((uint)CCustomException.HRESULT.INVALID_INPUT_TYPE, Assert.Throws<CCustomException>(() => add.PerformClick()).ErrorID);
				serial.Text = "123abc0001";
				add.PerformClick();
				Assert.Equal(new object[] { "123ABC0001" }, Items(list));
				Assert.False(add.Enabled);
				Assert.True(wizard.Button("BUTTON_CONTINUE").Enabled);

				// Import: a bad line rolls the batch back; a duplicate is a warning.
				System.Reflection.MethodInfo import = wizard.Page.GetType().GetMethod("AddSerialNumbers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				// AddSerialNumbers is private, so it is called through reflection, which wraps
				// what it throws in a TargetInvocationException; the error ID is read from
				// InnerException.
				System.Reflection.TargetInvocationException bad = Assert.Throws<System.Reflection.TargetInvocationException>(
					() => import.Invoke(wizard.Page, new object[] { new List<string> { "123ABC0005", "bad" } }));
				Assert.Equal((uint)CCustomException.HRESULT.RADIOS_IMPORTED_ERR_WITH_IMPORT_FORMAT, ((CCustomException)bad.InnerException).ErrorID);
				Assert.Equal(new object[] { "123ABC0001" }, Items(list));
				List<string> messages = new List<string>();
				// WhenMessage collects the text of the messages the wizard shows into messages, so
				// the duplicate warning can be checked.
				wizard.WhenMessage(messages);
				import.Invoke(wizard.Page, new object[] { new List<string> { "123ABC0001" } });
				Assert.Equal(new[] { "The imported file repeats a serial number." }, messages);

				// The read-devices child wizard adds the chosen device.
				wizard.Devices.Clear();
				wizard.Devices.Add("123ABC0002", "127.0.0.1");
				wizard.WhenModal(child => ((Button)child.Controls["BUTTON_CONTINUE"]).PerformClick());
				wizard.Control<Button>("BUTTON_READ_DEVICES").PerformClick();
				Assert.Equal(new object[] { "123ABC0001", "123ABC0002" }, Items(list));

				// The count limit.
				serial.Text = "123ABC0003";
				add.PerformClick();
				serial.Text = "123ABC0004";
				// The list now holds 0001, 0002 and 0003, and a fourth serial is refused with
				// T32_EXCEED_RADIOALLOWED.
				Assert.Equal((uint)CCustomException.HRESULT.T32_EXCEED_RADIOALLOWED, Assert.Throws<CCustomException>(() => add.PerformClick()).ErrorID);

				// The view-registered window lists no device: none is registered here. Its page
				// belongs to that window, not to the wizard.
				int registered = -1;
				bool ownPage = false;
				wizard.WhenModal(view =>
				{
					registered = ((DataGridView)view.Controls.Find("DG_REGISTERED_DEVICES", true)[0]).Rows.Count;
					// The window's page is the first control of its activePanel, and its
					// GetParentWizardForm must return that window.
					ownPage = ((WizPage)view.Controls["activePanel"].Controls[0]).GetParentWizardForm() == view;
					((Button)view.Controls["BUTTON_CANCEL"]).PerformClick();
				});
				wizard.Control<Button>("BUTTON_VIEW_REGISTER").PerformClick();
				Assert.Equal(0, registered);
				Assert.True(ownPage);

				// Continuing from the serial page reaches the registering page, where the licence
				// server refuses with CP_E_UNAUTHORIZED, and the wizard goes back to the EID page.
				Assert.Equal((uint)CCustomException.HRESULT.CP_E_UNAUTHORIZED, wizard.ContinueFails());
				Assert.Equal("EID_PAGE", wizard.Page.PageName);
				// wizard.Shown lists pages that were shown, so the registering page can still be
				// inspected after the wizard has left it; its bar holds the error status code as
				// its value.
				ProgressBar progress = (ProgressBar)wizard.Shown.Find(page => page.PageName == "REGISTERING_DEVICES_PAGE").Controls.Find("PG_REGISTRATION", true)[0];
				Assert.Equal((int)ManagedFlxCommsStatusCodes.flxCommsStatusError, progress.Value);
			}
		}

		/// <summary>
		/// Copies the ListBox items into an array so Assert.Equal can compare them element by
		/// element with an expected array.
		/// </summary>
		private static object[] Items(ListBox list)
		{
			object[] items = new object[list.Items.Count];
			list.Items.CopyTo(items, 0);
			return items;
		}
	
		[Fact]
		public void Back_SpecialCasesReturnToTheirPages()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.Start(form => new EIDPage(form, null));
				wizard.Form.SetFirstPage(new ReturnFirstPage(wizard.Form, null));
				wizard.Form.SetFirstPage(new RegistrationCompletePage(wizard.Form, null));
				// Back from RegistrationCompletePage goes to the EID page, not to the
				// ReturnFirstPage set before it.
				wizard.Back();
				Assert.Equal("EID_PAGE", wizard.Page.PageName);

				wizard.Form.SetFirstPage(new ReturnConnectedDevicesPage(wizard.Form, null));
				wizard.Form.SetFirstPage(new ReturnSelectFeaturePage(wizard.Form, null));
				wizard.Back();
				// Back from ReturnSelectFeaturePage goes to the return connected devices page,
				// whose list then holds one row.
				Assert.Equal("RETURN_CONNECTED_DEVICES_PAGE", wizard.Page.PageName);
				Assert.Equal(1, wizard.Control<DataGridView>("LC_CONNECTEDDEV").Rows.Count);

				wizard.Form.SetFirstPage(new ConnectedDevicesPage(wizard.Form, null));
				wizard.Form.SetFirstPage(new ActivateSelectFeaturesPage(wizard.Form, null));
				wizard.Back();
				Assert.Equal("CONNECTED_DEVICES_PAGE", wizard.Page.PageName);
			}
		}

		[Fact]
		public void ViewRegistered_ListsNoDevice()
		{
			using (Wizard wizard = new Wizard())
			{
				OrderLookup.RecordOrderLine("EID-1", "AID-1", "EM_APP_FLTMGT", 5, 0);
				// Starting on the EID page in the VIEW_REGISTERED flow hides Back, and the flow
				// ends on a registered devices page that hides Continue.
				wizard.Start(form => new EIDPage(form, null) { ActionType = WizConst.ACTION_TYPE.VIEW_REGISTERED });
				Assert.False(wizard.Button("BUTTON_BACK").Visible);
				wizard.Control<RichTextBox>("EID_ENTER").Text = "EID-1";
				wizard.Continue();
				wizard.Control<DataGridView>("DG_FEATURE_SELECTION").Rows[0].Selected = true;
				wizard.Continue();
				Assert.Equal("VIEW_REGISTERED_DEVICES_PAGE", wizard.Page.PageName);
				Assert.Equal(0, wizard.Control<DataGridView>("DG_REGISTERED_DEVICES").Rows.Count);
				Assert.False(wizard.Button("BUTTON_CONTINUE").Visible);
			}
		}

		[Fact]
		public void Return_NothingTrustedThenTheConnectionTestIsRefused()
		{
			using (Wizard wizard = new Wizard())
			{
				OrderLookup.RecordOrderLine("EID-1", "AID-1", "EM_APP_FLTMGT", 5, 3);
				wizard.Devices.Add("123ABC0002", "127.0.0.2");
				wizard.Start(form => new ReturnFirstPage(form, null));
				Assert.StartsWith("In order to Return a Feature", wizard.Control<Label>("LBL_RETURN_INFORMATION").Text);
				wizard.Continue();
				wizard.Control<RichTextBox>("EID_ENTER").Text = "EID-1";
				wizard.Continue();
				Assert.Equal("RETURN_CONNECTED_DEVICES_PAGE", wizard.Page.PageName);
				// The connected devices page hands on SERIAL_NUM "SN00000001" in its requests.
				Assert.Equal("SN00000001", wizard.Page.Requests["SERIAL_NUM"]);
				// With nothing returnable, Continue fails with NO_RETURNABLE_FEATURE_FOUND, an
				// SFCResourceIDs value rather than a CCustomException one.
				Assert.Equal((uint)SFCResourceIDs.SFCRESOURCEIDS.NO_RETURNABLE_FEATURE_FOUND, wizard.ContinueFails());

				Hashtable requests = new Hashtable
				{
					{ "IP_ADDRESS", "127.0.0.1" }, { "RadioSN", "SN00000001" },
					{ "CLicenseItem", new SfcLicenseManager.CLicenseItem { ActivationId = "AID-1", ProductID = "EM_APP_FLTMGT", RadioSN = "SN00000001" } },
				};
				ReturningFeaturesPage returning = new ReturningFeaturesPage(wizard.Form, requests);
				// The page is run directly with hand-made requests and throws CP_E_UNAUTHORIZED.
				// The wizard then ends on the EID page and nothing is sent to the host.
				CCustomException refused = Assert.Throws<CCustomException>(() => returning.ProcessRequest(requests));
				Assert.Equal((uint)CCustomException.HRESULT.CP_E_UNAUTHORIZED, refused.ErrorID);
				Assert.Equal("EID_PAGE", wizard.Page.PageName);
				Assert.Empty(wizard.Sent);
			}
		}

		[Fact]
		public void Activate_NoLicenceThenTheHostEnablesTheFeatures()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.Start(form => new ActivateFirstPage(form, null));
				wizard.Continue();
				Assert.Equal("CONNECTED_DEVICES_PAGE", wizard.Page.PageName);
				// With no licence for the device, Continue on the connected devices page fails
				// with CP_E_NO_QUALIFIED_LICENSE.
				Assert.Equal((uint)CCustomException.HRESULT.CP_E_NO_QUALIFIED_LICENSE, wizard.ContinueFails());
			}
			using (Wizard wizard = new Wizard())
			{
				// Start returns the first page with its own type, so ProcessRequest can be called
				// on it directly.
				ActivatingDevicePage activating = wizard.Start(form => new ActivatingDevicePage(form, null));
				Assert.False(wizard.Button("BUTTON_CANCEL").Visible);
				Hashtable requests = new Hashtable
				{
					{ "RadioSN", "SN00000001" }, { "IP_ADDRESS", "127.0.0.1" },
					{ "ActivationDictionary", new Dictionary<string, string> { { "AID-1", "EM_APP_FLTMGT" } } },
				};
				activating.ProcessRequest(requests);
				// The sent command holds the IP, then the serial, then the dictionary's value
				// "EM_APP_FLTMGT" rather than its key "AID-1".
				Assert.Equal(new[] { "enable 127.0.0.1 SN00000001 EM_APP_FLTMGT" }, wizard.Sent);
				Assert.Equal("ACTIVATION_COMPLETE_PAGE", wizard.Page.PageName);
				wizard.Continue();
				Assert.False(wizard.Form.Visible);
			}
		}

		[Fact]
		public void AppFeature_UnpaidDelistedThenTheLicenceServerRefuses()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.Start(form => new AppRegisterFirstPage(form, null, "CAppRegisterInfo", "APP_LBL_REGISTER_INFO"));
				wizard.Continue();
				Assert.Equal("APPEID_PAGE", wizard.Page.PageName);
				wizard.Control<RichTextBox>("EID_ENTER").Text = "EID-1";
				// With no order line recorded yet, the app EID page fails with
				// WIZ_LICENSE_DELISTED and stays shown.
				Assert.Equal((uint)CCustomException.HRESULT.WIZ_LICENSE_DELISTED, wizard.ContinueFails());
				Assert.Equal("APPEID_PAGE", wizard.Page.PageName);

				// Recording the order line afterwards lets the same EID go on to the app feature
				// selection.
				OrderLookup.RecordOrderLine("EID-1", "AID-1", "EM_APP_FLTMGT", 1, 1);
				wizard.Continue();
				Assert.Equal("APPSELECT_FEATURE_PAGE", wizard.Page.PageName);
				DataGridView grid = wizard.Control<DataGridView>("DG_FEATURE_SELECTION");
				Assert.Equal("Fleet Management", grid.Rows[0].Cells[1].Value);
				grid.Rows[0].Selected = true;
				Assert.Equal((uint)CCustomException.HRESULT.CP_E_UNAUTHORIZED, wizard.ContinueFails());
				Assert.Equal("APPEID_PAGE", wizard.Page.PageName);
			}
		}
	}
}
