/*
 * Declares the per-user settings kept between runs, mostly as get/set pairs. Getters return
 * through ref parameters, except GetMRUList, which fills the list it is given.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace RegistryAccess
{
	/// <summary>
	/// The application's own settings kept for the user between runs.
	/// </summary>
	public interface IPersistentApplicationSettings
	{
		void SetDefaultFolder(string strPath);
		void GetCOM(ref string strCOM);
		void GetAutoDetectCOM(ref bool autoDetectCOM);
		void SetAutoDetectCOM(bool autoDetect);
		void GetDefaultFolder(ref string strDefaultFolderPath);
		void GetInstallPath(ref string strInstallPath);
		void SetCOM(string COM);
		void SetShowContextHelp(bool bShowHelp);
		void GetShowContextHelp(ref bool bShowHelp);
		void SetPosition(Form objPosition);
		/// <summary>
		/// The form is passed by ref, unlike SetPosition, which takes the form whose position is
		/// stored.
		/// </summary>
		void GetPosition(ref Form objPosition);
		void SetMaximumMRUEntries(Int32 iNumEntries);
		void GetMaximumMRUEntries(ref Int32 iNumEntries);
		void AddToMRUList(string strFileName);
		/// <summary>
		/// Because the list is not passed by ref, results can only reach the caller through the
		/// instance it passes in.
		/// </summary>
		void GetMRUList(ArrayList arrFileNameList);
		void AddCustomView(string strViewName, string strResourceFile);
		void SetViewSelection(string strViewSelection);
		void GetAvailableViews(ref ArrayList alAvailableViews);
		/// <summary>
		/// Returns the selected view's name together with its resource file, matching how each
		/// Views key pairs a view with a ViewResource value.
		/// </summary>
		void GetViewSelection(ref string strViewName, ref string strResourceFile);
		void SetTransmitOffset(string strTransmitOffset);
		void GetTransmitOffset(ref string strTransmitOffset);
		void GetSoundStatus(ref bool SoundOn);
		void SetSoundStatus(bool SoundOn);
		void GetCloneRadioIdentity(ref bool bCloneRadioIdentity);
		void SetCloneRadioIdentity(bool bCloneRadioIdentity);
	}
}
