/*
 * Stores and reads a per-language XML buffer for custom reports as the CustomReportInformation
 * value under the language registry key, passing the language ID through CRegIO. If the value read
 * back cannot be turned into a string, for example because it is missing and ToString is called on
 * null, the getter throws a custom exception instead.
 */
using System;
using custom_exception;

namespace RegistryAccess
{
	/// <summary>
	/// Summary description for CCustomReportInformation.
	/// </summary>
	public class CCustomReportInformation : ICustomReportInformation
	{
        public void SetCustomReportInfo(string strLanguage, string strXMLBuffer)
        {
            object objXMLBuffer = strXMLBuffer;
            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Language", 
                               "CustomReportInformation", 
                               objXMLBuffer, strLanguage, 2);
        }

        public void GetCustomReportInfo(string strLanguage, ref string strXMLBuffer)
        {
            object objXMLBuffer = null;
            CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Language", 
                               "CustomReportInformation", out objXMLBuffer, 
                               strLanguage, 2);
            try
            {
                strXMLBuffer = objXMLBuffer.ToString();
            }
            catch(System.Exception exc)
            {
                exc.GetHashCode();
                uint skuHResult = 1370;
                // The 0xFFFF mask keeps only the low 16 bits of the status, so 1370 passes through
                // unchanged.
                CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetCustomReportInfo", System.Environment.StackTrace.ToString());
                throw exException;
            }
        }
    }
}
