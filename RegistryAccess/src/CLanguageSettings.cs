using System;
using System.Collections;
using Microsoft.Win32;
using custom_exception;

namespace RegistryAccess
{
	/// <summary>
	/// Summary description for CLanguageSettings.
	/// </summary>
	public class CLanguageSettings : ILanguageSettings
	{
		/// <summary>
		/// Reads the per-language GUI resource path; throws error 1370 when the value is absent.
		/// </summary>
		public void GetGUIResourceFile(string strLanguageID, ref string strGUIPathAndName)
		{
			object objGUIResource = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Language", 
							 "GUIResource", out objGUIResource, 
							 strLanguageID, 2);
			try
			{
				strGUIPathAndName = objGUIResource.ToString();

				// Verifies if file path uses local path.
				string strInstallPath = "";
				// The install path is the executable's folder, wherever the program was started
				// from.
				CPersistentApplicationSettings objPAS = new CPersistentApplicationSettings();
				objPAS.GetInstallPath(ref strInstallPath);
				// A value starting with ".\" is relative; dropping only the dot keeps the
				// backslash, so "..\x" is not matched but ".\help\a.chm" becomes install path +
				// "\help\a.chm".
				if(strGUIPathAndName.IndexOf(@".\") == 0)
				{
					strGUIPathAndName = strGUIPathAndName.Remove(0,1);
					strGUIPathAndName=strGUIPathAndName.Insert(0,strInstallPath);
				}
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetGUIResourceFile", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		/// <summary>
		/// Same rule as the GUI resource: a leading ".\" is replaced by the install path.
		/// </summary>
		public void GetHelpFile(string strLanguageID, ref string strHelpFilePathAndName)
		{
			object objHelpFileName = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Language", 
							 "HelpFileName", out objHelpFileName, 
							 strLanguageID, 2);

			try
			{
				strHelpFilePathAndName = objHelpFileName.ToString();

				// Verifies if file path uses local path.
				string strInstallPath = "";
				CPersistentApplicationSettings objPAS = new CPersistentApplicationSettings();
				objPAS.GetInstallPath(ref strInstallPath);
				if(strHelpFilePathAndName.IndexOf(@".\") == 0)
				{
					strHelpFilePathAndName = strHelpFilePathAndName.Remove(0,1);
					strHelpFilePathAndName=strHelpFilePathAndName.Insert(0,strInstallPath);
				}
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetHelpFile", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		/// <summary>
		/// Same relative-path rule applied to the XML help file name.
		/// </summary>
		public void GetXMLHelpFile(string LanguageID, ref string XMLHelpFilePathAndName)
		{
			object objHelpXMLFileName = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Language", 
							 "HelpXMLFileName", out objHelpXMLFileName, 
							 LanguageID, 2);

			try
			{
				XMLHelpFilePathAndName = objHelpXMLFileName.ToString();

				// Verifies if file path uses local path.
				string strInstallPath = "";
				CPersistentApplicationSettings objPAS = new CPersistentApplicationSettings();
				objPAS.GetInstallPath(ref strInstallPath);
				if(XMLHelpFilePathAndName.IndexOf(@".\") == 0)
				{
					XMLHelpFilePathAndName = XMLHelpFilePathAndName.Remove(0,1);
					XMLHelpFilePathAndName = XMLHelpFilePathAndName.Insert(0,strInstallPath);
				}
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetXMLHelpFile", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}
		
		public void IsRightToLeftLayout(string strLanguageID, ref bool bRightToLeft)
		{
			object objIsRight = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Language", 
							 "RightToLeftLayout", out objIsRight, 
							 strLanguageID, 2);

			// Starts true, so any non-zero value, including values other than 1, means
			// right-to-left; only 0 turns it off.
			bRightToLeft = true;
			try
			{
				// Convert.ToInt32 of a null value gives 0, so a missing value reads as
				// left-to-right rather than throwing.
				Int32 iCheckRightToLeft = Convert.ToInt32(objIsRight);
				if(0 == iCheckRightToLeft)
				{
					bRightToLeft = false;
				}
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "IsRightToLeftLayout", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		/// <summary>
		/// Fills both lists in parallel from the machine-wide language subkeys, so index i of the
		/// IDs matches index i of the names.
		/// </summary>
		public void GetLanguageChoices(ref ArrayList alLanguagesID, ref ArrayList alLanguageName)
		{
			// Clearing first means a failure part way leaves only the entries added before it.
			alLanguagesID.Clear();
			alLanguageName.Clear();
			uint uiStatus = 0;
			try 
			{
				RegistryKey objLanguageKey = 
					Registry.LocalMachine.OpenSubKey(@"Software\Pritatro\BEACON CPS\Language");
				string [] arrLangIDChoices = objLanguageKey.GetSubKeyNames();
				objLanguageKey.Close();
				foreach(string strLangID in arrLangIDChoices)
				{
					alLanguagesID.Add(strLangID);
					objLanguageKey =
						Registry.LocalMachine.OpenSubKey(@"Software\Pritatro\BEACON CPS\Language\" 
						                                 + strLangID);
					// A language subkey without DisplayName adds null, which keeps the two lists
					// the same length.
					alLanguageName.Add(objLanguageKey.GetValue("DisplayName"));
					objLanguageKey.Close();
				}
				uiStatus = 0;
			}
			catch(System.NullReferenceException)
			{
				// A missing Language key makes OpenSubKey return null, which surfaces here as
				// error 1368.
				uiStatus = 1368;
			}
			catch(System.ArgumentException)
			{
				uiStatus = 1369;
			}
			catch(System.FormatException)
			{
				uiStatus = 1370;
			}
			if(0 != uiStatus)
			{
				CCustomException exException=
					CCustomExceptionHandler.CreateException((uiStatus & 0xFFFF), this.GetType().ToString(), "GetLanguageChoices", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

        /// <summary>
        /// Written to the per-user root key, not under Language, because it is the selection rather
        /// than a language resource.
        /// </summary>
        public void SetLanguageSelection(string strLanguage)
        {
            object objLanguage = strLanguage;
            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS",
                               "CurrentLanguage", objLanguage, null, 
                               2);
        }

		public void GetLanguageSelection(ref string strSelectedLanguage)
		{
			object objSelectedLanguage = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS", 
								  "CurrentLanguage", out objSelectedLanguage, 
									null, 2);
			try
			{
				strSelectedLanguage = objSelectedLanguage.ToString();
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetLanguageSelection", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

        //
        //CPS 1.9. The front end is responsible for breaking the string into array chunks
        //There are three groups of lines in the GUI side, and thus need three arrays to describe the info.
        //
        public void GetDealerInfo(string strLangID, ref string DealerInfoLeft, ref string DealerInfoMiddle, ref string DealerInfoRight)
        {
            object objDealerInfoLeft;
            object objDealerInfoMiddle;
            object objDealerInfoRight;

            // Each of the three columns is read separately; a language that lacks one simply
            // yields a null object.
            CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Language",
                "DealerInfoLeft", out objDealerInfoLeft,
                strLangID, 2);

            CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Language",
                "DealerInfoMiddle", out objDealerInfoMiddle,
                strLangID, 2);

            CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Language",
                "DealerInfoRight", out objDealerInfoRight,
                strLangID, 2);
            try
            {
                //
                //objDealerInfo is actually an array of strings, so you have to cast it that way.
                //Then, just build the string using the conventional \n syntax to break, like in the AlignCal
                //info string, used for "about this program." Also, do a null check so that, if the registry
                //keys contain no info, the program doesn't crash trying to read a value above the actual
                //array length (array of length 0).
                //
                string [] DealerInfoArrayLeft = objDealerInfoLeft as string [];
                // The "as" cast yields null for a missing or non-multi-string value, which the
                // null checks below treat as no lines.
                string [] DealerInfoArrayMiddle = objDealerInfoMiddle as string[];
                string [] DealerInfoArrayRight = objDealerInfoRight as string [];
                //
                //These lines set the output string to an empty string.
                //
                DealerInfoLeft = DealerInfoLeft.Remove(0, DealerInfoLeft.Length);
                // Each output must be non-null on entry, since Remove is called on it; a null
                // input lands in the catch as error 1370.
                DealerInfoMiddle = DealerInfoMiddle.Remove(0, DealerInfoMiddle.Length);
                DealerInfoRight = DealerInfoRight.Remove(0, DealerInfoRight.Length);
                
                //
                //Managed C++ and C# make "Using" as clumsy in C# as it is in C++. However, since
                //"i" in this particular application is just for building the string, it can be declared
                //outside.
                //
                int i = 0;

                //
                //Need the null check to support a language that doesn't have this information.
                //
                if (DealerInfoArrayLeft != null)
                {
                    // Lines are joined with "\n" between them only, so {"A","B"} becomes "A\nB"
                    // with no trailing newline.
                    for (i = 0; i < DealerInfoArrayLeft.Length; i++)
                    {
                        DealerInfoLeft = DealerInfoLeft + DealerInfoArrayLeft[i];
                        if (i < (DealerInfoArrayLeft.Length - 1))
                        {
                            DealerInfoLeft = DealerInfoLeft + "\n";
                        }
                    }
                }
                if (DealerInfoArrayMiddle != null)
                {
                    for (i = 0; i < DealerInfoArrayMiddle.Length; i++)
                    {
                        DealerInfoMiddle = DealerInfoMiddle + DealerInfoArrayMiddle[i];
                        if (i < (DealerInfoArrayMiddle.Length - 1))
                        {
                            DealerInfoMiddle = DealerInfoMiddle + "\n";
                        }
                    }
                }
                if (DealerInfoArrayRight != null)
                {
                    for (i = 0; i < DealerInfoArrayRight.Length; i++)
                    {
                        DealerInfoRight = DealerInfoRight + DealerInfoArrayRight[i];
                        if (i < (DealerInfoArrayRight.Length - 1))
                        {
                            DealerInfoRight = DealerInfoRight + "\n";
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                exc.GetHashCode();
                uint skuHResult = 1370;
                CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetDealerInfo", System.Environment.StackTrace.ToString());
                throw exException;
            }
        }

        //
        //This code is for 1.8, in case we need to set the dealer info to defaults.
        //
        public void SetDealerInfo(string strLangID, string DealerInfoLeft, string DealerInfoMiddle, string DealerInfoRight)
        {
            //
            //"Split" needs it to be set to something other than null initially. Since the registry will be set to
            //a langauge-independent default, we can simply set it to an empty array here and move the results of the split
            //into it.
            //
            System.Array arrLeft = new string[0];
            System.Array arrMiddle = new string[0];
            System.Array arrRight = new string[0];
            
            //
            //Split the string on newlines here, since that's how it comes
            //back when it's read from the reg.
            //Then use the assignment operator to re-set it from there.
            //
            arrLeft = DealerInfoLeft.Split('\n');
            // Splitting on '\n' mirrors the join in GetDealerInfo, so "A\nB" is stored as
            // {"A","B"}; an empty string stores a single empty line.
            arrMiddle = DealerInfoMiddle.Split('\n');
            arrRight = DealerInfoRight.Split('\n');
            
            // The string arrays are passed as System.Array, which the registry writes as
            // multi-string values.
            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Language",
                "DealerInfoLeft", arrLeft, strLangID, 2);

            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Language",
                "DealerInfoMiddle", arrMiddle, strLangID, 2);

            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Language",
                "DealerInfoRight", arrRight, strLangID, 2);
        }
	}
	
}
