namespace constants
{
	/// <summary>
	/// The feature tags the wizard accepts, one field each: pages look a product up by name.
	/// </summary>
	public class CCPTags
	{
		public static readonly string EM_APP_FLTMGT = "EM_APP_FLTMGT";
	}
}
