namespace SfcLicenseManager
{
	/// <summary>
	/// A feature bought under an entitlement, with the number of licences ordered and still
	/// available, as text.
	/// </summary>
	public class CFeatureItem
	{
		public string ActivationId;
		public string ProductName;
		public string NumAvailable;
		public string NumTotalOrdered;
	}
}
