/*
 * Parses the command line into a job, a region and a serial-to-address map. It then writes the
 * machine defaults, checks the user profile and reads the selected language's GUI file, help file
 * and layout direction. Next it sets the region before the active features are computed and routes
 * UI-thread exceptions to an error dialog. Last, it runs either the tree demo or a wizard whose
 * callbacks return the parsed devices and print enable or disable requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ContextHelp;
using custom_exception;
using custom_message;
using CustomTreeView;
using Microsoft.Win32;
using QUASADEXAppFeatures;
using RegistryAccess;
using resource_handler;
using WizControls;

namespace Example
{
	/// <summary>
	/// Does what the larger program and its installer do for the five libraries, and opens one
	/// job: Example (register|view|return|activate|app|tree) [REGION] [SERIAL=ADDRESS ...]
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Machine-wide key; its mere presence means the defaults are already written.
		/// </summary>
		private const string STR_PATH_MATRIX = @"Software\Pritatro\BEACON CPS";

		/// <summary>
		/// Assigned before ShowError is subscribed; every error dialog reads its strings from it.
		/// </summary>
		private static CResourceHandler resourceHandler;
		/// <summary>
		/// The wizard gets this same instance through ConnectedDeviceFunction, not a copy.
		/// </summary>
		private static readonly Dictionary<string, string> devices = new Dictionary<string, string>();

		[STAThread]
		public static int Main(string[] args)
		{
			string job = (args.Length > 0) ? args[0] : "";
			string region = null;
			for (int i = 1; i < args.Length; i++)
			{
				int separator = args[i].IndexOf('=');
				if (separator > 0)
					devices[args[i].Substring(0, separator)] = args[i].Substring(separator + 1);
				else
					region = args[i];
			}

			WriteInstallDefaults();
			new CRegistryAccess().VerifyUserProfile();
			CLanguageSettings languageSettings = new CLanguageSettings();
			string language = "", guiFile = "", helpFile = "";
			bool rightToLeft = false;
			languageSettings.GetLanguageSelection(ref language);
			languageSettings.GetGUIResourceFile(language, ref guiFile);
			languageSettings.GetHelpFile(language, ref helpFile);
			languageSettings.IsRightToLeftLayout(language, ref rightToLeft);
			resourceHandler = new CResourceHandler(guiFile);
			CContextHelp contextHelp = new CContextHelp(helpFile);

			// The region must be in place before SetActiveFeatures. RegionFunction later hands the
			// wizard the same value, which is null when no region argument was given.
			QUASADEXAppHandler.Region = region;
			QUASADEXAppHandler.SetActiveFeatures();

			Application.EnableVisualStyles();
			Application.ThreadException += ShowError;

			// The tree job skips the wizard, so the device arguments and callbacks go unused
			// there.
			if (job == "tree")
			{
				Application.Run(new TreeForm(rightToLeft));
				return 0;
			}
			WizardForm wizard = new WizardForm(resourceHandler, language, languageSettings, contextHelp);
			wizard.ConnectedDeviceFunction = (out Dictionary<string, string> connected) => connected = devices;
			wizard.EnableDeviceFunction = (ip, rsn, features) =>
				Console.WriteLine("enable on {0} ({1}): {2}", rsn, ip, string.Join(", ", features.Keys));
			wizard.DisableDeviceFunction = (ip, rsn, aid, group) =>
				Console.WriteLine("disable on {0} ({1}): {2} {3}", rsn, ip, aid, group);
			wizard.RegionFunction = (out string code) => code = QUASADEXAppHandler.Region;
			// An unknown or empty job gives null, which prints usage and exits with code 2.
			WizPage first = FirstPage(job, wizard);
			if (first == null)
			{
				Console.Error.WriteLine("usage: Example (register|view|return|activate|app|tree) [REGION] [SERIAL=ADDRESS ...]");
				return 2;
			}
			wizard.SetFirstPage(first);
			wizard.ShowDialog();
			return 0;
		}

		private static WizPage FirstPage(string job, WizardForm wizard)
		{
			switch (job)
			{
				case "register":
					return new RegisterFirstPage(wizard, null);
				case "view":
					// View has no page of its own: the EID page is opened with its action type
					// set.
					return new EIDPage(wizard, null) { ActionType = WizConst.ACTION_TYPE.VIEW_REGISTERED };
				case "return":
					return new ReturnFirstPage(wizard, null);
				case "activate":
					return new ActivateFirstPage(wizard, null);
				case "app":
					return new AppRegisterFirstPage(wizard, null, "CAppRegisterInfo", "APP_LBL_REGISTER_INFO");
				default:
					return null;
			}
		}

		/// <summary>
		/// The host's error display: a thrown CCustomException shows its message; any other
		/// exception is shown as WinForms would.
		/// </summary>
		private static void ShowError(object sender, ThreadExceptionEventArgs e)
		{
			CCustomException custom = e.Exception as CCustomException;
			if (custom != null)
			{
				// The error number picks the resource string named ERROR_ plus that number, shown
				// with a warning icon.
				new CMsgDialog("DIALOG_WARNING", (int)custom.ErrorID, null, true, resourceHandler, "APP_NAME").ShowDialog();
			}
			else if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort)
			{
				Application.Exit();
			}
		}

		/// <summary>
		/// The installer's part: the machine-wide defaults, written when they are missing.
		/// </summary>
		private static void WriteInstallDefaults()
		{
			// Only a missing key triggers writing; an existing key is left as is, even when some
			// of these values are absent.
			if (Registry.LocalMachine.OpenSubKey(STR_PATH_MATRIX) != null)
				return;
			RegistryKey root = Registry.LocalMachine.CreateSubKey(STR_PATH_MATRIX);
			root.SetValue("CurrentLanguage", "en");
			root.SetValue("CurrentView", "Basic_View");
			root.SetValue("ShowContextHelp", 1);
			// Records the working directory of the first run, not the executable's folder.
			root.SetValue("InstallPath", Environment.CurrentDirectory);
			root.SetValue("CloneRadioIdentity", 0);
			root.SetValue("MaxEntryMRU", 4);
			root.SetValue("PlaySound", 1);
			root.CreateSubKey("Settings");
			RegistryKey english = root.CreateSubKey(@"Language\en");
			english.SetValue("DisplayName", "English");
			english.SetValue("GUIResource", @".\en.txt");
			english.SetValue("HelpFileName", @".\help\en.chm");
			english.SetValue("HelpXMLFileName", @".\help\en.xml");
			english.SetValue("RightToLeftLayout", 0);
			root.CreateSubKey(@"Views\Basic_View").SetValue("ViewResource", @".\views\basic.lmx");
			root.CreateSubKey(@"Views\Expert_View").SetValue("ViewResource", @".\views\expert.lmx");
			// Flush commits the writes before later code reads the settings back.
			root.Flush();
		}
	}
}
