using System;
using System.Collections.Generic;
using System.Globalization;
using custom_exception;
using ValleNor;

namespace SfcLicenseManager
{
	/// <summary>
	/// Checks, registers and returns licensed features through the native licensing client, and
	/// looks up what an order holds.
	/// </summary>
	public class CLicenseManager
	{
		#region private classes
		/// <summary>
		/// Keeps the first error the native client reports.
		/// </summary>
		private class ErrorRecorder : QUASADEXErrorHandler
		{
			public string Error;

			public override void ErrorHandle(string str, int maj, int min, int sys)
			{
				if (Error == null)
				{
					Error = string.Format(CultureInfo.InvariantCulture, "{0} ({1}, {2}, {3})", str, maj, min, sys);
				}
			}
		}

		/// <summary>
		/// A checkout guard that remembers a failed checkout.
		/// </summary>
		private class CheckoutGuard : MLicenseCheckoutGuard
		{
			public bool Failed;

			public CheckoutGuard(string featureName, string version, string deviceId)
				: base(featureName, version, deviceId)
			{
			}

			public override void CheckoutFailureHandler(int errorNum)
			{
				Failed = true;
			}
		}
		#endregion

		private const string FEATURE_VERSION = "1.0";

		#region checkout
		/// <summary>
		/// True only when the app feature's licence checks out on this computer.
		/// </summary>
		public bool CheckAppFeature(string name, string version)
		{
			return Checkout(name, version, null);
		}

		/// <summary>
		/// True only when the licence of the activation checks out for the device.
		/// </summary>
		public bool CheckRadioFeature(string activationId, string radioSN)
		{
			return Checkout(activationId, FEATURE_VERSION, radioSN);
		}

		private bool Checkout(string featureName, string version, string deviceId)
		{
			ErrorRecorder errors = new ErrorRecorder();
			using (CheckoutGuard guard = new CheckoutGuard(featureName, version, deviceId))
			{
				guard.SetErrorHandler(errors);
				guard.Checkout();
				return !guard.Failed && errors.Error == null;
			}
		}
		#endregion

		#region lookups
		/// <summary>
		/// The licence records trusted storage holds for the device.
		/// </summary>
		public void QueryTrusted(string radioSN, out List<CLicenseItem> licenseItems)
		{
			using (MLicenseSpecification specification = new MLicenseSpecification(radioSN))
			{
				// The wrapper gives the number of records and no reader for them, so only an
				// empty trusted storage can be listed.
				licenseItems = new List<CLicenseItem>(specification.GetNumberOfRecord());
			}
		}

		/// <summary>
		/// The features the order of the entitlement holds.
		/// </summary>
		public void RetrieveFeatureInfo(string entitlementId, out List<CFeatureItem> featureItems)
		{
			featureItems = new List<CFeatureItem>();
			foreach (OrderLookup.OrderLine line in OrderLookup.GetOrderLines(entitlementId))
			{
				CFeatureItem item = new CFeatureItem();
				item.ActivationId = line.ActivationId;
				item.ProductName = line.ProductName;
				item.NumAvailable = line.NumberAvailable.ToString(CultureInfo.InvariantCulture);
				item.NumTotalOrdered = line.NumberOrdered.ToString(CultureInfo.InvariantCulture);
				featureItems.Add(item);
			}
		}

		/// <summary>
		/// The devices registered under the activation.
		/// </summary>
		public void RetrieveLicenseInfo(string activationId, out List<CLicenseItem> licenseItems)
		{
			licenseItems = new List<CLicenseItem>();
			foreach (string radioSN in OrderLookup.GetRegisteredDevices(activationId))
			{
				CLicenseItem item = new CLicenseItem();
				item.ActivationId = activationId;
				item.RadioSN = radioSN;
				licenseItems.Add(item);
			}
		}
		#endregion

		#region activation
		/// <summary>
		/// Registers each device for the activation; totalPurchased is what the order allows.
		/// </summary>
		public void RegisterRadio(string activationId, int totalPurchased, List<string> radioSNs, CommunicationStatusChangeHandler statusHandler)
		{
			foreach (string radioSN in radioSNs)
			{
				Activate(activationId, radioSN, totalPurchased, false, statusHandler, "RegisterRadio");
			}
		}

		/// <summary>
		/// Registers the app feature of the activation on this computer.
		/// </summary>
		public void RegisterAppFeature(string activationId, CommunicationStatusChangeHandler statusHandler)
		{
			Activate(activationId, Environment.MachineName, 1, false, statusHandler, "RegisterAppFeature");
		}

		/// <summary>
		/// Returns the device's licence to the licence server.
		/// </summary>
		public void ReturnFeature(CLicenseItem licenseItem, CommunicationStatusChangeHandler statusHandler)
		{
			Activate(licenseItem.ActivationId, licenseItem.RadioSN, 1, true, statusHandler, "ReturnFeature");
		}

		/// <summary>
		/// Throws when the licence server can't be reached.
		/// </summary>
		public void TestServerConnection()
		{
			if (!LicenseServer.TestConnection())
			{
				throw CCustomExceptionHandler.CreateException((uint)CCustomException.HRESULT.CP_E_UNAUTHORIZED,
					GetType().ToString(), "TestServerConnection", Environment.StackTrace);
			}
		}

		/// <summary>
		/// Sends one activation request, moving the caller's handler through its statuses; an
		/// error the client reports is thrown as a refused request.
		/// </summary>
		private void Activate(string activationId, string deviceId, int count, bool isReturn, CommunicationStatusChangeHandler statusHandler, string method)
		{
			ErrorRecorder errors = new ErrorRecorder();
			using (MActivation activation = new MActivation(activationId, deviceId, count, isReturn))
			{
				activation.OnCommunicationStatusChange += statusHandler;
				activation.SetErrorHandler(errors);
				activation.ProcessLicenseActivation();
			}
			if (errors.Error != null)
			{
				throw CCustomExceptionHandler.CreateException((uint)CCustomException.HRESULT.CP_E_UNAUTHORIZED,
					GetType().ToString(), method + ": " + errors.Error, Environment.StackTrace);
			}
		}
		#endregion
	}
}
