/*
 * Exercises ValleNor's managed licensing wrappers and CLicenseManager as they behave here, where
 * every activation, checkout and registration ends refused. Status changes reach every subscriber,
 * and failures reach the installed error handler. Queries come back empty unless OrderLookup holds
 * a recorded order line. OrderLookup is static, so Dispose clears it after each test.
 */
using System;
using System.Collections.Generic;
using custom_exception;
using SfcLicenseManager;
using ValleNor;
using Xunit;

namespace Tests
{
	/// <summary>
	/// ValleNor's wrappers over the licensing client's stand-in, and the licence manager on top.
	/// </summary>
	[Collection("Serial")]
	public class LicensingTests : IDisposable
	{
		/// <summary>
		/// Keeps each error text so tests can count the reports and check what they name.
		/// </summary>
		private class Errors : QUASADEXErrorHandler
		{
			public readonly List<string> Seen = new List<string>();
			public override void ErrorHandle(string str, int maj, int min, int sys) { Seen.Add(str); }
		}

		/// <summary>
		/// Checks out EM_APP_FLTMGT at version 1.0, recording each failure number in place of the
		/// base handling.
		/// </summary>
		private class Guard : MLicenseCheckoutGuard
		{
			public readonly List<int> Failures = new List<int>();
			public Guard() : base("EM_APP_FLTMGT", "1.0", null) { }
			public override void CheckoutFailureHandler(int errorNum) { Failures.Add(errorNum); }
		}

		private readonly List<ManagedFlxCommsStatusCodes> statuses = new List<ManagedFlxCommsStatusCodes>();

		public void Dispose()
		{
			OrderLookup.Clear();
		}

		/// <summary>
		/// Status-change handler shape: keeps each new status in order and returns it unchanged.
		/// </summary>
		private ManagedFlxCommsStatusCodes Record(ManagedFlxCommsStatusCodes statusOld, ManagedFlxCommsStatusCodes statusNew)
		{
			statuses.Add(statusNew);
			return statusNew;
		}

		[Fact]
		public void Activation_RaisesEachStatusToEverySubscriberAndReportsTheRefusal()
		{
			int second = 0;
			Errors errors = new Errors();
			MActivation activation = new MActivation("AID-1", "SN1", 1, false);
			// With no subscriber, raising returns the old status, NotSet here, not the new one.
			Assert.Equal(ManagedFlxCommsStatusCodes.flxCommsStatusNotSet,
				activation.raise_OnCommunicationStatusChange(ManagedFlxCommsStatusCodes.flxCommsStatusNotSet, ManagedFlxCommsStatusCodes.flxCommsStatusDone));
			activation.OnCommunicationStatusChange += Record;
			activation.OnCommunicationStatusChange += (o, n) => { second++; return n; };
			activation.SetErrorHandler(errors);
			activation.ProcessLicenseActivation();

			Assert.Equal(ManagedFlxCommsStatusCodes.flxCommsStatusCreatingRequest, statuses[0]);
			Assert.Equal(ManagedFlxCommsStatusCodes.flxCommsStatusError, statuses[statuses.Count - 1]);
			// The second subscriber ran once per status, so each status reached both.
			Assert.Equal(statuses.Count, second);
			// Exactly one error was reported, and it names the activation ID.
			Assert.Contains("AID-1", Assert.Single(errors.Seen));

			// A second Dispose must not throw; afterwards no subscriber is left, so raising
			// returns the old status again.
			activation.Dispose();
			activation.Dispose();
			Assert.Equal(ManagedFlxCommsStatusCodes.flxCommsStatusNotSet,
				activation.raise_OnCommunicationStatusChange(ManagedFlxCommsStatusCodes.flxCommsStatusNotSet, ManagedFlxCommsStatusCodes.flxCommsStatusDone));
		}

		[Fact]
		public void Checkout_ReachesTheFailureHandlerAndSpecificationHoldsNoRecord()
		{
			Errors errors = new Errors();
			using (Guard guard = new Guard())
			{
				guard.SetErrorHandler(errors);
				guard.Checkout();
				Assert.Equal(new[] { LicenseCheckoutGuard.NO_LICENSE }, guard.Failures);
				Assert.Single(errors.Seen);
				// Disposed inside the using block, so the implicit Dispose at its end is a second
				// call.
				guard.Dispose();
			}
			using (MLicenseSpecification specification = new MLicenseSpecification("SN1"))
			{
				Assert.Equal(0, specification.GetNumberOfRecord());
				specification.Dispose();
			}
		}

		[Fact]
		public void LicenceManager_ChecksFailAndTrustedStorageIsEmpty()
		{
			CLicenseManager manager = new CLicenseManager();
			Assert.False(manager.CheckAppFeature("EM_APP_FLTMGT", "1.0"));
			Assert.False(manager.CheckRadioFeature("AID-1", "SN1"));
			List<CLicenseItem> items;
			manager.QueryTrusted("SN1", out items);
			Assert.Empty(items);
		}

		[Fact]
		public void LicenceManager_OrderLookupIsUnpaidUnlessATestRecordsALine()
		{
			CLicenseManager manager = new CLicenseManager();
			List<CFeatureItem> features;
			manager.RetrieveFeatureInfo("EID-1", out features);
			Assert.Empty(features);

			// Records EID-1's line with 5 ordered and 3 available; the feature item gives these
			// back as the strings "5" and "3".
			OrderLookup.RecordOrderLine("EID-1", "AID-1", "EM_APP_FLTMGT", 5, 3);
			manager.RetrieveFeatureInfo("EID-1", out features);
			CFeatureItem item = Assert.Single(features);
			Assert.Equal(new[] { "AID-1", "EM_APP_FLTMGT", "3", "5" },
				new[] { item.ActivationId, item.ProductName, item.NumAvailable, item.NumTotalOrdered });

			List<CLicenseItem> devices;
			manager.RetrieveLicenseInfo("AID-1", out devices);
			// Only the feature query reads the order line; the licence info for the activation
			// stays empty.
			Assert.Empty(devices);
		}

		[Fact]
		public void LicenceManager_RequestsMoveTheHandlerAndAreRefused()
		{
			CLicenseManager manager = new CLicenseManager();
			List<Action> requests = new List<Action>
			{
				() => manager.RegisterRadio("AID-1", 2, new List<string> { "SN1" }, Record),
				() => manager.RegisterAppFeature("AID-1", Record),
				() => manager.ReturnFeature(new CLicenseItem { ActivationId = "AID-1", RadioSN = "SN1" }, Record),
			};
			foreach (Action request in requests)
			{
				// Cleared for each request so the last status checked belongs to that request.
				statuses.Clear();
				CCustomException refused = Assert.Throws<CCustomException>(request);
				Assert.Equal((uint)CCustomException.HRESULT.CP_E_UNAUTHORIZED, refused.ErrorID);
				// Each refusal carries the unauthorized error, and the handler passed in saw Error
				// as its last status.
				Assert.Equal(ManagedFlxCommsStatusCodes.flxCommsStatusError, statuses[statuses.Count - 1]);
			}
			Assert.Throws<CCustomException>(() => manager.TestServerConnection());
		}
	}
}
