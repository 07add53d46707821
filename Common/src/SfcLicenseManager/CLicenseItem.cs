namespace SfcLicenseManager
{
	/// <summary>
	/// A licence held by a device: the product, the activation it came from, the device's serial
	/// number and the computer that registered it.
	/// </summary>
	public class CLicenseItem
	{
		public string ProductID;
		public string ActivationId;
		public string RadioSN;
		public string ComputerName;
	}
}
