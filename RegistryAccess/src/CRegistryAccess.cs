using System;
using Microsoft.Win32;

namespace RegistryAccess
{
	/// <summary>
	/// Summary description for CRegistryAccess.
	/// </summary>
	public class CRegistryAccess : IRegistryAccess
	{
		#region private constants
		private const string STR_PATH_PRITATRO = @"Software\Pritatro";
		private const string STR_PATH_MATRIX = @"Software\Pritatro\BEACON CPS";

		private const string STR_MATRIX = "BEACON CPS";
		private const string STR_SETTINGS = "Settings";
		private const string STR_LANGUAGE = "Language";
		private const string STR_VIEWS = "Views";


		#endregion
		public CRegistryAccess()
		{
		}


		/// <summary>
		/// Fills the user's profile from machine-wide defaults; every failure is reported as error
		/// 1375.
		/// </summary>
		public void VerifyUserProfile()
		{
			try
			{
				// First check if subkey exists and if not, create it.
				Registry.CurrentUser.CreateSubKey(STR_PATH_MATRIX).Close();

				// Top level Matrix key
				VerifyMatrixProfile();

				// Sorted list of file paths
				VerifyMatrixRecentFileList();
			
				// Load all the subkeys and verify all values
				VerifyMatrixSettings();

				// Load all the subkeys and verify all values
				VerifyMatrixLanguage();

				// Load all the subkeys and verify all values
				VerifyMatrixViews();
				//
				// 7.1 didn't have a play sound key in the registry.
				// since users are likely to have the 7.1 entry, we
				// need to explicitly add this key.
				//
				VerifyMatrixPlaySound();
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1375;
				custom_exception.CCustomException exException = custom_exception.CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "VerifyUserProfile", System.Environment.StackTrace.ToString());
				throw exException;
			}				
		}
		
		internal void VerifyMatrixProfile()
		{
			RegistryKey		pregkey = null;

			object	objReadWriteValue;
			
			// First check if the key exists
			pregkey = Registry.CurrentUser.CreateSubKey(STR_PATH_MATRIX);
			
			//Check value of CurrentLanguage if not returns default
			objReadWriteValue = pregkey.GetValue("CurrentLanguage");
			// Only missing or empty values are replaced, so settings the user already chose are
			// kept.
			if((objReadWriteValue == null) || (objReadWriteValue.ToString() == ""))
			{
				CRegIO.GetRegValue(STR_PATH_MATRIX,"CurrentLanguage",out objReadWriteValue,null,1);
				CRegIO.SetRegValue(STR_PATH_MATRIX,"CurrentLanguage",objReadWriteValue,null,2);
			}

			//Check value of CurrentView if not - return default
			objReadWriteValue = pregkey.GetValue("CurrentView");
			if((objReadWriteValue == null) || (objReadWriteValue.ToString() == ""))
			{
				CRegIO.GetRegValue(STR_PATH_MATRIX,"CurrentView",out objReadWriteValue,null,1);
				CRegIO.SetRegValue(STR_PATH_MATRIX,"CurrentView",objReadWriteValue,null,2);
			}

			//Check value of ShowContextHelp if not - return default
			objReadWriteValue = pregkey.GetValue("ShowContextHelp");
			if((objReadWriteValue == null) || (objReadWriteValue.ToString() == ""))
			{
				CRegIO.GetRegValue(STR_PATH_MATRIX,"ShowContextHelp",out objReadWriteValue,null,1);
				CRegIO.SetRegValue(STR_PATH_MATRIX,"ShowContextHelp",objReadWriteValue,null,2);
			}

			//Check value of DefaultPath if not - return default
			objReadWriteValue = pregkey.GetValue("DefaultFolderPath");
			if((objReadWriteValue == null) || (objReadWriteValue.ToString() == ""))
			{
				// The default folder is seeded from the machine-wide InstallPath, a different
				// value name than the one written.
				CRegIO.GetRegValue(STR_PATH_MATRIX,"InstallPath",out objReadWriteValue,null,1);
				CRegIO.SetRegValue(STR_PATH_MATRIX,"DefaultFolderPath",objReadWriteValue,null,2);
			}

            //Check value of CloneRadioIdentity if not - return default
            objReadWriteValue = pregkey.GetValue("CloneRadioIdentity");
            if ((objReadWriteValue == null) || (objReadWriteValue.ToString() == ""))
            {
                CRegIO.GetRegValue(STR_PATH_MATRIX, "CloneRadioIdentity", out objReadWriteValue, null, 1);
                CRegIO.SetRegValue(STR_PATH_MATRIX, "CloneRadioIdentity", objReadWriteValue, null, 2);
            }

			//Check value of MaxEntryMRU if not - return default
			objReadWriteValue = pregkey.GetValue("MaxEntryMRU");
			if((objReadWriteValue == null) || (objReadWriteValue.ToString() == ""))
			{
				CRegIO.GetRegValue(STR_PATH_MATRIX,"MaxEntryMRU",out objReadWriteValue,null,1);
				CRegIO.SetRegValue(STR_PATH_MATRIX,"MaxEntryMRU",objReadWriteValue,null,2);
			}
			pregkey.Close();
		}

		internal void VerifyMatrixRecentFileList() 
		{
			RegistryKey pregkey = null;
			const string STR_KEY_RECENTFILELIST = @"Software\Pritatro\BEACON CPS\Recent File List";
			pregkey = Registry.CurrentUser.CreateSubKey(STR_KEY_RECENTFILELIST);
			object	objNumEntries=null;
			//Get the number of MRU File Entries
			CRegIO.GetRegValue(STR_PATH_MATRIX, "MaxEntryMRU",out objNumEntries,null,1);
			// The entry count comes from the machine-wide MaxEntryMRU; a missing value throws and
			// aborts verification.
			int iMaxEntries= Convert.ToInt32(objNumEntries.ToString());
			// Creates File1..FileN, while the MRU methods use File0..File(n-1), so File0 is not
			// seeded here.
			for(int i=1; i<=iMaxEntries;i++)
			{
				try
				{
					objNumEntries=pregkey.GetValue("File" + i);
					if((objNumEntries==null)||(objNumEntries.ToString()==String.Empty))
					{
						pregkey.SetValue("File" + i,String.Empty);
					}
				}
				catch(System.ArgumentException exc)
				{
					exc.GetHashCode();
					pregkey.SetValue("File" + i,String.Empty);
				}
			}
			pregkey.Close();
		}

		internal void VerifyMatrixSettings()
		{
			CRegIO.MergeAllSubKeysAndRegValues(STR_PATH_MATRIX, STR_SETTINGS);
		}
        
		internal void VerifyMatrixLanguage()
		{
			CRegIO.MergeAllSubKeysAndRegValues(STR_PATH_MATRIX, STR_LANGUAGE);
		}

		internal void VerifyMatrixViews()
		{
			CRegIO.MergeAllSubKeysAndRegValues(STR_PATH_MATRIX, STR_VIEWS);
		}

		/// <summary>
		/// VerifyMatrixPlaySound provides backward compatibility
		/// to 7.1 - it tests if the key is there and if not
		/// adds in the default value
		/// </summary>
		internal void VerifyMatrixPlaySound()
		{
			RegistryKey		pregkey = null;

			object	objReadWriteValue;
			
			// First check if the key exists
			pregkey = Registry.CurrentUser.CreateSubKey(STR_PATH_MATRIX);
			
			// Check value of PlaySound if not returns default
			objReadWriteValue = pregkey.GetValue("PlaySound");
			if((objReadWriteValue == null) || (objReadWriteValue.ToString() == ""))
			{
				CRegIO.GetRegValue(STR_PATH_MATRIX,"PlaySound",out objReadWriteValue,null,1);
				CRegIO.SetRegValue(STR_PATH_MATRIX,"PlaySound",objReadWriteValue,null,2);
			}
			pregkey.Close();
		}



	}
}
