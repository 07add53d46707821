namespace RegistryAccess
{
	/// <summary>
	/// The custom report layout stored per language.
	/// </summary>
	public interface ICustomReportInformation
	{
		void SetCustomReportInfo(string strLanguage, string strXMLBuffer);
		void GetCustomReportInfo(string strLanguage, ref string strXMLBuffer);
	}
}
