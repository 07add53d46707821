/*
 * Clear deletes the vendor key from both the current-user and local-machine hives, with no error
 * if it is missing. WriteDefaults clears first and then writes the machine-wide values that
 * RegistryAccess copies into the user's tree. It writes one fully described language, a second
 * with only a display name, and two views.
 */
using Microsoft.Win32;

namespace Tests
{
	/// <summary>
	/// Does the installer's part for the tests: clears both trees and writes the machine-wide
	/// defaults that RegistryAccess reads.
	/// </summary>
	internal static class Installer
	{
		internal const string ROOT = @"Software\Pritatro\BEACON CPS";

		internal static void Clear()
		{
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Pritatro", false);
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\Pritatro", false);
		}

		/// <summary>
		/// guiResource lets a test point English at another file; the default is relative, and the
		/// reader resolves it against the program's folder.
		/// </summary>
		internal static void WriteDefaults(string guiResource = @".\gui\en.txt")
		{
			Clear();
			RegistryKey root = Registry.LocalMachine.CreateSubKey(ROOT);
			root.SetValue("CurrentLanguage", "en");
			root.SetValue("CurrentView", "Basic_View");
			root.SetValue("ShowContextHelp", 1);
			root.SetValue("InstallPath", @"C:\Install");
			root.SetValue("CloneRadioIdentity", 0);
			root.SetValue("MaxEntryMRU", 4);
			root.SetValue("PlaySound", 1);
			root.CreateSubKey(@"Settings").SetValue("Top", 10);
			RegistryKey language = root.CreateSubKey(@"Language\en");
			language.SetValue("DisplayName", "English");
			language.SetValue("GUIResource", guiResource);
			language.SetValue("HelpFileName", @".\help\en.chm");
			// This path is absolute, and the reader returns it unchanged, unlike the relative
			// ones.
			language.SetValue("HelpXMLFileName", @"D:\help\en.xml");
			language.SetValue("RightToLeftLayout", 0);
			// A display name alone is enough for Arabic to be listed as a language choice.
			root.CreateSubKey(@"Language\ar").SetValue("DisplayName", "Arabic");
			root.CreateSubKey(@"Views\Basic_View").SetValue("ViewResource", @".\views\basic.lmx");
			root.CreateSubKey(@"Views\Expert_View").SetValue("ViewResource", @".\views\expert.lmx");
		}
	}
}
