namespace RegistryAccess
{
	/// <summary>
	/// Prepares the user's settings from the machine-wide defaults.
	/// </summary>
	public interface IRegistryAccess
	{
		void VerifyUserProfile();
	}
}
