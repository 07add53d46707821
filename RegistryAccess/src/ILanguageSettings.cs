/*
 * Declares the per-language lookups and the selection setters. Each getter returns through ref
 * parameters, so callers pass initialised variables and read them after the call.
 */
using System.Collections;

namespace RegistryAccess
{
	/// <summary>
	/// The installed languages, the selected one and the files and texts of each.
	/// </summary>
	public interface ILanguageSettings
	{
		/// <summary>
		/// Takes a language ID such as the one GetLanguageSelection yields, as Main does in turn
		/// for the GUI file, help file and layout direction.
		/// </summary>
		void GetGUIResourceFile(string strLanguageID, ref string strGUIPathAndName);
		void GetHelpFile(string strLanguageID, ref string strHelpFilePathAndName);
		void GetXMLHelpFile(string LanguageID, ref string XMLHelpFilePathAndName);
		void IsRightToLeftLayout(string strLanguageID, ref bool bRightToLeft);
		void GetLanguageChoices(ref ArrayList alLanguagesID, ref ArrayList alLanguageName);
		void SetLanguageSelection(string strLanguage);
		void GetLanguageSelection(ref string strSelectedLanguage);
		void GetDealerInfo(string strLangID, ref string DealerInfoLeft, ref string DealerInfoMiddle, ref string DealerInfoRight);
		void SetDealerInfo(string strLangID, string DealerInfoLeft, string DealerInfoMiddle, string DealerInfoRight);
	}
}
