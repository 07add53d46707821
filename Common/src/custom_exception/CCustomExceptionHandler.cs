namespace custom_exception
{
	/// <summary>
	/// Builds the CCustomException that a component throws for one of its error numbers.
	/// </summary>
	public class CCustomExceptionHandler
	{
		public static CCustomException CreateException(uint errorID, string source, string method, string stackTrace)
		{
			return new CCustomException(errorID, source, source + ", " + method, stackTrace);
		}
	}
}
