/*
 * Tests RegistryAccess against a fresh set of machine-wide defaults that the constructor writes
 * before each test. VerifyUserProfile copies those defaults into the current user's tree. The
 * language, report and application-settings classes then read and write there, resolving relative
 * file paths against Application.StartupPath. Failures are checked through the ErrorID of the
 * thrown CCustomException.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using custom_exception;
using Microsoft.Win32;
using RegistryAccess;
using Xunit;

namespace Tests
{
	[Collection("Serial")]
	public class RegistryAccessTests
	{
		public RegistryAccessTests()
		{
			Installer.WriteDefaults();
		}

		/// <summary>
		/// Gives null for a missing key instead of throwing.
		/// </summary>
		private static object UserValue(string path, string name)
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(path);
			return key == null ? null : key.GetValue(name);
		}

		private static uint ErrorOf(Action action)
		{
			return Assert.Throws<CCustomException>(() => action()).ErrorID;
		}

		[Fact]
		public void VerifyUserProfile_SeedsMissingValuesKeepsTheUsersAndMerges()
		{
			// The user already holds values, one of them in a subkey, and these must survive the
			// copy.
			CRegIO.SetRegValue(Installer.ROOT, "CurrentView", "Mine", null, 2);
			CRegIO.SetRegValue(Installer.ROOT, "Top", 99, "Settings", 2);

			new CRegistryAccess().VerifyUserProfile();

			Assert.Equal("en", UserValue(Installer.ROOT, "CurrentLanguage"));
			Assert.Equal("Mine", UserValue(Installer.ROOT, "CurrentView"));
			// No machine value has this name; it is seeded from InstallPath.
			Assert.Equal(@"C:\Install", UserValue(Installer.ROOT, "DefaultFolderPath"));
			Assert.Equal(1, UserValue(Installer.ROOT, "PlaySound"));
			Assert.Equal(99, UserValue(Installer.ROOT + @"\Settings", "Top"));
			Assert.Equal("English", UserValue(Installer.ROOT + @"\Language\en", "DisplayName"));
			// File4 exists and is empty, matching the MaxEntryMRU of 4.
			Assert.Equal("", UserValue(Installer.ROOT + @"\Recent File List", "File4"));
		}

		[Fact]
		public void VerifyUserProfile_WithoutMaxEntryMRU_Fails1375()
		{
			// MaxEntryMRU is required; without it the profile check fails as a whole.
			Registry.LocalMachine.OpenSubKey(Installer.ROOT, true).DeleteValue("MaxEntryMRU");
			Assert.Equal(1375u, ErrorOf(() => new CRegistryAccess().VerifyUserProfile()));
		}

		[Fact]
		public void LanguageSettings_ReadTheSelectedLanguagesFiles()
		{
			new CRegistryAccess().VerifyUserProfile();
			CLanguageSettings settings = new CLanguageSettings();
			ArrayList ids = new ArrayList();
			ArrayList names = new ArrayList();
			settings.GetLanguageChoices(ref ids, ref names);
			// ids and names are parallel lists, so each name is found at its id's index.
			Assert.Equal("English", names[ids.IndexOf("en")]);
			Assert.Equal("Arabic", names[ids.IndexOf("ar")]);

			settings.SetLanguageSelection("ar");
			string selected = null;
			settings.GetLanguageSelection(ref selected);
			Assert.Equal("ar", selected);

			string path = null;
			settings.GetGUIResourceFile("en", ref path);
			// The runner's own folder, not the working directory.
			Assert.Equal(Application.StartupPath + @"\gui\en.txt", path);
			settings.GetHelpFile("en", ref path);
			Assert.Equal(Application.StartupPath + @"\help\en.chm", path);
			settings.GetXMLHelpFile("en", ref path);
			Assert.Equal(@"D:\help\en.xml", path);
			bool rightToLeft = true;
			settings.IsRightToLeftLayout("en", ref rightToLeft);
			Assert.False(rightToLeft);
			// The reader sees the user's copy, not the machine default.
			Registry.CurrentUser.OpenSubKey(Installer.ROOT + @"\Language\ar", true).SetValue("RightToLeftLayout", 1);
			settings.IsRightToLeftLayout("ar", ref rightToLeft);
			Assert.True(rightToLeft);
		}

		[Fact]
		public void LanguageSettings_MissingValuesFailWithTheirErrors()
		{
			CLanguageSettings settings = new CLanguageSettings();
			string path = null;
			// Without VerifyUserProfile the user's tree lacks these values, so reads fail with
			// 1370; after Clear removes both trees, the language list fails with 1368.
			Assert.Equal(1370u, ErrorOf(() => settings.GetGUIResourceFile("en", ref path)));
			Assert.Equal(1370u, ErrorOf(() => settings.GetLanguageSelection(ref path)));
			Installer.Clear();
			ArrayList ids = new ArrayList(), names = new ArrayList();
			Assert.Equal(1368u, ErrorOf(() => settings.GetLanguageChoices(ref ids, ref names)));
		}

		[Fact]
		public void DealerInfoAndCustomReport_RoundTripPerLanguage()
		{
			CLanguageSettings settings = new CLanguageSettings();
			// Multi-line and empty parts must round-trip unchanged.
			settings.SetDealerInfo("en", "A\nB", "", "C");
			string left = "", middle = "", right = "";
			settings.GetDealerInfo("en", ref left, ref middle, ref right);
			Assert.Equal(new[] { "A\nB", "", "C" }, new[] { left, middle, right });

			CCustomReportInformation report = new CCustomReportInformation();
			report.SetCustomReportInfo("en", "<report/>");
			string xml = null;
			report.GetCustomReportInfo("en", ref xml);
			Assert.Equal("<report/>", xml);
			// A language with no report stored fails instead of returning empty.
			Assert.Equal(1370u, ErrorOf(() => report.GetCustomReportInfo("ar", ref xml)));
		}

		[Fact]
		public void ApplicationSettings_RoundTrip()
		{
			CPersistentApplicationSettings settings = new CPersistentApplicationSettings();
			settings.SetDefaultFolder(@"C:\data");
			settings.SetCOM("COM3");
			settings.SetAutoDetectCOM(true);
			settings.SetShowContextHelp(false);
			settings.SetSoundStatus(true);
			settings.SetTransmitOffset("12.5");
			settings.SetCloneRadioIdentity(true);

			string text = null;
			bool flag = false;
			settings.GetDefaultFolder(ref text);
			Assert.Equal(@"C:\data", text);
			settings.GetCOM(ref text);
			Assert.Equal("COM3", text);
			settings.GetTransmitOffset(ref text);
			Assert.Equal("12.5", text);
			settings.GetAutoDetectCOM(ref flag);
			Assert.True(flag);
			settings.GetShowContextHelp(ref flag);
			Assert.False(flag);
			settings.GetSoundStatus(ref flag);
			Assert.True(flag);
			settings.GetCloneRadioIdentity(ref flag);
			Assert.True(flag);
			// After Clear removes the stored settings, the read fails.
			Assert.Equal(1370u, ErrorOf(() => { Installer.Clear(); settings.GetCOM(ref text); }));
		}

		[Fact]
		public void WindowPosition_IsRestored()
		{
			CPersistentApplicationSettings settings = new CPersistentApplicationSettings();
			using (Form saved = new Form())
			using (Form restored = new Form())
			{
				saved.StartPosition = FormStartPosition.Manual;
				// Left 30, Top 40, Width 500 and Height 350 are the normal bounds; they come back
				// even though the form was saved maximized, and the state is restored separately.
				saved.SetBounds(30, 40, 500, 350);
				saved.WindowState = FormWindowState.Maximized;
				settings.SetPosition(saved);
				Form target = restored;
				settings.GetPosition(ref target);
				Assert.Equal(new[] { 40, 30, 350, 500 }, new[] { restored.Top, restored.Left, restored.Height, restored.Width });
				Assert.Equal(FormWindowState.Maximized, restored.WindowState);
			}
		}

		[Fact]
		public void RecentFiles_ShiftAndListOldestFirst()
		{
			new CRegistryAccess().VerifyUserProfile();
			CPersistentApplicationSettings settings = new CPersistentApplicationSettings();
			int max = 0;
			settings.GetMaximumMRUEntries(ref max);
			Assert.Equal(4, max);

			// Five adds to a four-entry list drop the oldest, /data/a.cps, and the rest are listed
			// oldest first.
			foreach (string name in new[] { "/data/a.cps", "b", "c", "d", "e" })
			{
				settings.AddToMRUList(name);
			}
			ArrayList list = new ArrayList();
			settings.GetMRUList(list);
			Assert.Equal(new object[] { "b", "c", "d", "e" }, list.ToArray());

			// 3 is accepted, but 9 isn't, so the maximum stays 3.
			settings.SetMaximumMRUEntries(3);
			settings.SetMaximumMRUEntries(9);
			settings.GetMaximumMRUEntries(ref max);
			Assert.Equal(3, max);

			// A stored 20 reads back as 8, and 8 is also written back to the user's key.
			Registry.CurrentUser.OpenSubKey(Installer.ROOT, true).SetValue("MaxEntryMRU", 20);
			settings.GetMaximumMRUEntries(ref max);
			Assert.Equal(8, max);
			Assert.Equal(8, UserValue(Installer.ROOT, "MaxEntryMRU"));
		}

		[Fact]
		public void Views_BuiltInAndCustomResolveTheirResource()
		{
			new CRegistryAccess().VerifyUserProfile();
			CPersistentApplicationSettings settings = new CPersistentApplicationSettings();
			// The custom view's resource comes out as views\mine.lmx, built from its name, not
			// from the second argument.
			settings.AddCustomView("mine", "unused");
			ArrayList views = new ArrayList();
			settings.GetAvailableViews(ref views);
			// Mono's registry gives key names in lower case and in no set order.
			Assert.Equal(new[] { "basic_view", "expert_view", "mine" }, views.Cast<string>().Select(v => v.ToLowerInvariant()).OrderBy(v => v));

			string name = null, resource = null;
			settings.SetViewSelection("Expert_View");
			settings.GetViewSelection(ref name, ref resource);
			// A built-in view uses its ViewResource, resolved against StartupPath.
			Assert.Equal(Application.StartupPath + @"\views\expert.lmx", resource);
			settings.SetViewSelection("mine");
			settings.GetViewSelection(ref name, ref resource);
			Assert.Equal("mine", name);
			Assert.Equal(Application.StartupPath + @"\views\mine.lmx", resource);
		}
	}
}
