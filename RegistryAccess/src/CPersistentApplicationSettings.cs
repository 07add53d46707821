/*
 * Persists application settings in the registry: the COM port choice, the default folder, the
 * sound, help and clone flags, window placement, the view selection and a most-recently-used file
 * list. Scalar settings go through CRegIO.SetRegValue and CRegIO.GetRegValue on the main
 * application key or its Settings subkey, while the MRU and view methods open keys under
 * HKEY_CURRENT_USER directly. Booleans are stored as the integers 1 or 0 and converted back on
 * read. The static MRU count, set by SetMaximumMRUEntries or GetMaximumMRUEntries, bounds how many
 * File entries AddToMRUList shifts and GetMRUList reads, so one of those must run first if a count
 * other than 4 is wanted. Most read failures are rethrown as a CCustomException that carries a
 * status code and the method name.
 */
using System;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using System.Windows.Forms;
using custom_exception;

namespace RegistryAccess
{
	/// <summary>
	/// Summary description for CPersistentApplicationSettings.
	/// </summary>
	public class CPersistentApplicationSettings : IPersistentApplicationSettings
    {
		/// <summary>
		/// Upper bound for the MRU count: SetMaximumMRUEntries rejects anything larger, and
		/// GetMaximumMRUEntries resets a stored value above it back to 8.
		/// </summary>
		private const Int32 s_kiMaxMRUEntries = 8;

		public void SetDefaultFolder(string strPath)
        {
            object objPath = strPath;
            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS", 
                               "DefaultFolderPath", objPath, 
                               null, 2);
        }

		public void GetCOM(ref string strCOM)
		{
			object objCOM = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS", 
							 "COMPort", out objCOM, 
							null, 2);
			try
			{
				// A missing value leaves objCOM null, so ToString throws and the catch turns that
				// into the custom exception; the other getters below follow the same pattern.
				strCOM = objCOM.ToString();
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				// The 0xFFFF mask keeps the low 16 bits of the status, so 1370 reaches the
				// exception unchanged, together with this type's name and the method name.
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetCOM", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void GetAutoDetectCOM(ref bool autoDetectCOM)
		{
			object objAutoDetectCOM = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS", 
				"AutoDetectCOM", out objAutoDetectCOM, 
				null, 2);
			try
			{
				// The stored value is read back as text and parsed as an unsigned integer: "0"
				// gives false and any other number gives true, while a negative or non-numeric
				// string throws and ends up in the catch.
				autoDetectCOM = Convert.ToBoolean(Convert.ToUInt32(objAutoDetectCOM.ToString()));
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetAutoDetectCOM", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void SetAutoDetectCOM(bool autoDetect)
		{
			// Convert.ToUInt32 turns true into 1 and false into 0, which is the form
			// GetAutoDetectCOM parses back.
			object objAutoDetect = Convert.ToUInt32(autoDetect);
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS",
				"AutoDetectCOM", objAutoDetect, null, 
				2);
		}

		public void GetDefaultFolder(ref string strDefaultFolderPath)
		{
			object objDefaultFolderPath = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS", 
							 "DefaultFolderPath", out objDefaultFolderPath, 
							 null, 2);
			try
			{
                //
                //CPS 1.9 - just read and write the value out. The registry is
                //guaranteed to be there even in the case it's never set, because of the verification phase.
                //
                strDefaultFolderPath = objDefaultFolderPath.ToString(); ;
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetDefaultFolder", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void GetInstallPath(ref string strInstallPath)
		{
			// The executable's folder, which stays the same when the working directory changes.
			strInstallPath = Application.StartupPath;
		}
        
		public void SetCOM(string COM)
        {
            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS", 
                               "COMPort", COM, null, 
                               2);
        }
        
		public void SetShowContextHelp(bool bShowHelp)
		{
			// The flag is stored as the integer 1 or 0 rather than as a bool, and
			// GetShowContextHelp treats only 1 as true.
			Int32 iHackBool = 0;
			if(bShowHelp)
			{
				iHackBool = 1;
			}
			object objShowHelp = iHackBool;
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS", 
				"ShowContextHelp", objShowHelp, null, 
				2);
		}

		public void GetShowContextHelp(ref bool bShowHelp)
		{
			object objShowHelp = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS", 
							 "ShowContextHelp", out objShowHelp, 
							null, 2);

			try
			{
				bShowHelp = true;
				// Convert.ToInt32 returns 0 for null, so a missing entry reads as false instead of
				// throwing; any stored number other than 1, such as 2, also gives false.
				Int32 iHackBool = Convert.ToInt32(objShowHelp);
				if(1 != iHackBool)
				{
					bShowHelp = false;
				}
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetShowContextHelp", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void SetPosition(Form objPosition) 
		{
			// Top, Left, Height, Width and WindowState are written one after another under the
			// Settings subkey, and GetPosition reads the same five names back.
			object objType = objPosition.Top;
            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
                               "Top", objType, null, 
                               2);
			
			objType = objPosition.Left;
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
							 "Left", objType, null, 
							 2);
			
			objType = objPosition.Height;
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
							 "Height", objType, null, 
							 2);
			
			objType = objPosition.Width;
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
							 "Width", objType, null, 
							 2);
			
			objType = objPosition.WindowState;
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
							 "FormWindowState", objType, null, 
							 2);
		}
		
		public void GetPosition(ref Form objPosition) 
		{
			object objTop = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
							 "Top", out objTop, 
							 null, 2);
			
			object objLeft = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
							 "Left", out objLeft, 
							 null, 2);
			
			object objHeight = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
							 "Height", out objHeight, 
							 null, 2);
			
			object objWidth = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
							 "Width", out objWidth, null, 
							 2);
			
			object objWindowState = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Settings", 
							 "FormWindowState", out objWindowState, 
							 null, 2);


			try
			{
				// Missing values fall back to a placement at 0,0 with height 300 and width 400,
				// while a value that is present but cannot be converted to an integer throws into
				// the catch.
				if(objTop == null)
				{
					objPosition.Top = 0;
				}
				else
				{
					objPosition.Top = Convert.ToInt32(objTop);
				}


				if(objLeft == null)
				{
					objPosition.Left = 0;
				}
				else
				{
					objPosition.Left = Convert.ToInt32(objLeft);
				}

				if(objHeight == null)
				{
					objPosition.Height = 300;
				}
				else
				{
					objPosition.Height = Convert.ToInt32(objHeight);
				}

				if(objWidth == null)
				{
					objPosition.Width = 400;
				}
				else
				{
					objPosition.Width = Convert.ToInt32(objWidth);
				}

				// Only the exact strings "Maximized" and "Minimized" are recognised, and a missing
				// or different string gives Normal; a stored value that is not a string fails the
				// cast and lands in the catch.
				if(objWindowState != null && (String)objWindowState == "Maximized")
				{
					objPosition.WindowState = FormWindowState.Maximized;
				}
				else if(objWindowState != null && (String)objWindowState == "Minimized")
				{
					objPosition.WindowState = FormWindowState.Minimized;
				}
				else
				{
					objPosition.WindowState = FormWindowState.Normal;
				}
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetPosition", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void SetMaximumMRUEntries(Int32 iNumEntries)
		{
			// Out-of-range counts such as 9 or -1 are ignored without an error, and neither the
			// registry nor the cached count changes.
			if((iNumEntries > s_kiMaxMRUEntries) || (iNumEntries < 0))
			{
				return;
			}
            object objNumEntries = iNumEntries;
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS",
							 "MaxEntryMRU", objNumEntries, null, 
							 2);
			// Updating the static count makes later AddToMRUList and GetMRUList calls on any
			// instance use the new size.
			s_iCurrMRUNum = iNumEntries;
		}

		public void GetMaximumMRUEntries(ref Int32 iNumEntries)
		{
			object objNumEntries = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS",
							 "MaxEntryMRU", out objNumEntries, 
							 null, 2);

			try
			{
				// Convert.ToInt32 of a missing value gives 0, which passes the range check. A
				// stored 12 would be rewritten as 8, and 8 would be returned.
				iNumEntries = Convert.ToInt32(objNumEntries);
				//return to the maximum value if current one is set wrongly
				if((iNumEntries<0)||(iNumEntries>s_kiMaxMRUEntries))
				{
					CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS",
						"MaxEntryMRU",s_kiMaxMRUEntries,null, 
						2);
					iNumEntries = s_kiMaxMRUEntries;
				}
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetMaximumMRUEntries", System.Environment.StackTrace.ToString());
				throw exException;
			}
			// The cache is updated only after a successful read, because a failure throws before
			// execution reaches this line.
			s_iCurrMRUNum = iNumEntries;
		}

		public void AddToMRUList(string strFileName)
		{
			uint uiStatus = 0;
			try
			{
				// The key is opened writable because entries are shifted in place. If the key is
				// absent, OpenSubKey returns null, and the first GetValue throws a
				// NullReferenceException, which is mapped to status 1368.
				RegistryKey objMRUKey =
					Registry.CurrentUser.OpenSubKey(@"Software\Pritatro\BEACON CPS\Recent File List", true);
				string strTemp = "";
				// Each entry moves down one slot and File0 is dropped. With the default count of
				// 4, File0 takes File1, File1 takes File2 and File2 takes File3, then the new name
				// goes into File3, so the newest file is always at the highest index.
				for(Int32 i=0; i<(s_iCurrMRUNum-1); i++)
				{
					try
					{
						// Convert.ToString turns a missing entry into an empty string, so a gap is
						// copied down as empty rather than failing.
						strTemp = Convert.ToString(objMRUKey.GetValue("File" + (i+1)));
						objMRUKey.SetValue("File" + (i), strTemp);
					}
					catch(System.ArgumentException)
					{
						objMRUKey.SetValue("File" + (i), "");
					}
				}
				objMRUKey.SetValue("File" + (s_iCurrMRUNum-1), strFileName);
				objMRUKey.Close();
			}
			catch(System.NullReferenceException)
			{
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
				CCustomException exException = CCustomExceptionHandler.CreateException((uiStatus & 0xFFFF), this.GetType().ToString(), "AddToMRUList", System.Environment.StackTrace.ToString());
				throw exException;
			}

		}

		public void GetMRUList (ArrayList arrFileNameList)
		{
			uint uiStatus = 0;
			try
			{
				RegistryKey objMRUKey =
								Registry.CurrentUser.OpenSubKey(@"Software\Pritatro\BEACON CPS\Recent File List");
				string strTemp = "";
				// File0 through File(count-1) are read in order, so the list comes back oldest
				// first and newest last, matching how AddToMRUList fills the slots. Entries absent
				// from the key are skipped, empty ones are added, and names are appended to
				// whatever the caller's list already holds.
				for(Int32 i=0; i<s_iCurrMRUNum; i++)
				{
					try
					{
						strTemp = (string)objMRUKey.GetValue("File" + i);
					}
					catch(System.ArgumentException)
					{
						continue;
					}
					if(null != strTemp)
					{
							arrFileNameList.Add(strTemp);
					}
				}
				objMRUKey.Close();
				uiStatus = 0;
			}
			catch(System.NullReferenceException)
			{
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
				CCustomException exException = CCustomExceptionHandler.CreateException((uiStatus & 0xFFFF), this.GetType().ToString(), "GetMRUList", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void AddCustomView(string strViewName, string strResourceFile)
		{
			// First, ensure the new view has an entry in GP's list of views.
			RegistryKey objViewKey = null;

			try 
			{
				// OpenSubKey returns null when the Views key does not exist, and the resulting
				// NullReferenceException becomes status 1368 in the catch.
				objViewKey =
					Registry.CurrentUser.OpenSubKey(@"Software\Pritatro\BEACON CPS\Views",true);
				// CreateSubKey opens the subkey if it already exists, so adding the same view name
				// twice does not fail.
				objViewKey.CreateSubKey(strViewName).Close();
				objViewKey.Close();
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1368;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "AddCustomView", System.Environment.StackTrace.ToString());
				throw exException;
			}

            //
            //Adding a custom view shouldn't need to remove anything, since
            //there's really only registry entries created, not removed,
            //and that makes things difficult.
            //
            object objViewName = strViewName;
            // Both writes pass the view name as the extra argument, in the position where the
            // language methods pass a language ID.
            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Views",
                               "ViewName", objViewName, strViewName, 
                               2);

            object objResFile = strResourceFile;
            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS\Views",
                               "ViewResource", objResFile,
                               strViewName, 2);
        }

		public void SetViewSelection(string strViewSelection)
		{
			object objViewSelection = strViewSelection;
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS",
							 "CurrentView", objViewSelection, null, 
							 2);
		}

		public void GetAvailableViews(ref ArrayList alAvailableViews)
		{
			uint uiStatus = 0;
			try 
			{
				// Names are appended without clearing the caller's list, and a missing Views key
				// surfaces as a NullReferenceException, which is mapped to status 1368.
				RegistryKey objViewKey = Registry.CurrentUser.OpenSubKey(@"Software\Pritatro\BEACON CPS\Views");
				string[] arrViewNames = objViewKey.GetSubKeyNames();
				foreach (string strView in arrViewNames)
				{
					alAvailableViews.Add(strView);
				}
				objViewKey.Close();
				uiStatus = 0;
			}
			catch(System.NullReferenceException)
			{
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
				CCustomException exException = CCustomExceptionHandler.CreateException((uiStatus & 0xFFFF), this.GetType().ToString(), "GetAvailableViews", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void GetViewSelection(ref string strViewName, ref string strResourceFile)
		{
			object objViewName = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS", 
							 "CurrentView", 
							 out objViewName, 
							 null, 2);
			try
			{
				strViewName = objViewName.ToString();
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetViewSelection", System.Environment.StackTrace.ToString());
				throw exException;
			}
			bool fIsCustom = false;
			// The comparison is case-sensitive, so only "Basic_View" and "Expert_View" spelled
			// exactly take the built-in branches; any other name is treated as a custom view.
			if(0 == string.Compare(strViewName, "Basic_View", false))
			{
                CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Views\Basic_View",
                                   "ViewResource", out objViewName, 
                                   null, 1);
			}
			else if(0 == string.Compare(strViewName, "Expert_View", false))
			{
                CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS\Views\Expert_View",
								 "ViewResource", out objViewName, 
                                 null, 1);
			}
			else
			{
				// For a custom view, the resource name is taken from CurrentView itself and turned
				// into a file path below.
				CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS", 
								 "CurrentView", out objViewName, 
								 null, 2);
				fIsCustom = true;
			}
			try 
			{
				strResourceFile = objViewName.ToString();
				string strInstallPath = "";
				this.GetInstallPath(ref strInstallPath);
				if (!fIsCustom) 
				{
					// A leading ".\" marks a path relative to the install folder. Removing the dot
					// leaves a path that starts with "\", and the install path is put in front, so
					// ".\views\basic.lmx" with install folder C:\App becomes
					// C:\App\views\basic.lmx.
					if (strResourceFile.IndexOf(@".\") == 0) 
					{
						strResourceFile = strResourceFile.Remove(0,1);
						strResourceFile = strResourceFile.Insert(0,strInstallPath);
					}
				} 
				else 
				{
					// Custom views resolve to a .lmx file in the views folder under the install
					// path, so a view named MyView gives C:\App\views\MyView.lmx.
					strResourceFile = strInstallPath + @"\views\" + strResourceFile + ".lmx";
				}
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetViewSelection", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void SetTransmitOffset(string strTransmitOffset)
		{
			object objTransmitOffset = strTransmitOffset;
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS",
				 "TransmitOffset", objTransmitOffset, null, 
				 2);
		}

		public void GetTransmitOffset(ref string strTransmitOffset)
		{
			object objTransmitOffset = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS", 
							 "TransmitOffset", 
							 out objTransmitOffset, 
							 null, 2);
			try
			{
				strTransmitOffset = objTransmitOffset.ToString();
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetTransmitOffset", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void GetSoundStatus(ref bool SoundOn)
		{
			object objSoundOn = null;
			CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS", 
							 "PlaySound", out objSoundOn, 
							 null, 2);
			try
			{
				// The value is parsed from text as a signed integer: 0 gives false, any other
				// number gives true, and a missing value throws into the catch.
				SoundOn = Convert.ToBoolean(Convert.ToInt32(objSoundOn.ToString()));
			}
			catch(System.Exception exc)
			{
				exc.GetHashCode();
				uint skuHResult = 1370;
				CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetSoundStatus", System.Environment.StackTrace.ToString());
				throw exException;
			}
		}

		public void SetSoundStatus(bool SoundOn)
		{
			// The flag is stored as 1 or 0 so that GetSoundStatus can parse it back through
			// Convert.ToInt32.
			object objSoundOn = Convert.ToInt32(SoundOn);
			CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS",
							 "PlaySound", objSoundOn, null, 
							 2);
		}

        public void GetCloneRadioIdentity(ref bool bCloneRadioIdentity)
        {
            //
            //Must make a copy of this to match the function signature - native
            //types, even value types (such as bool, most of the native types)
            //must be passed as heaper-allocated objects, at least ctor-wise.
            //
            object objCloneRadioIdentity = null;
            CRegIO.GetRegValue(@"Software\Pritatro\BEACON CPS",
                             "CloneRadioIdentity", out objCloneRadioIdentity,
                             null, 2);
            try
            {
                // This uses the same text-to-integer-to-bool conversion as GetSoundStatus: 0 is
                // false, any other number is true, and a missing value throws into the catch.
                bCloneRadioIdentity = Convert.ToBoolean(Convert.ToInt32(objCloneRadioIdentity.ToString()));
            }
            catch (System.Exception exc)
            {
                exc.GetHashCode();
                uint skuHResult = 1370;
                CCustomException exException = CCustomExceptionHandler.CreateException((skuHResult & 0xFFFF), this.GetType().ToString(), "GetCloneRadioIdentity", System.Environment.StackTrace.ToString());
                throw exException;
            }
        }

        public void SetCloneRadioIdentity(bool bCloneRadioIdentity)
        {
            // The flag is written as 1 or 0, matching the integer parsing in
            // GetCloneRadioIdentity.
            object objCloneRadioIdentity = Convert.ToInt32(bCloneRadioIdentity);
            CRegIO.SetRegValue(@"Software\Pritatro\BEACON CPS",
                             "CloneRadioIdentity", objCloneRadioIdentity, null,
                             2);
        }
        
		/// <summary>
		/// Because the count is static, every instance shares one MRU count. It stays 4 until
		/// SetMaximumMRUEntries or GetMaximumMRUEntries replaces it.
		/// </summary>
		private static Int32 s_iCurrMRUNum = 4;

    }
}
