namespace RegistryAccess
{
	/// <summary>
	/// Summary description for CConstants.
	/// </summary>
	public class CRAConstants
	{
		/// <summary>
		/// Used as the source name reported for this component; changing it changes how its
		/// messages are labelled.
		/// </summary>
		public  const  string COMP_SOURCE   = "RegistryAccess";
		public  const  string COMMA_SPACE   = ", ";
		public  const  string PIPE          = "|";
	}
}
