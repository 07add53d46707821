using System;
using Microsoft.Win32;

namespace RegistryAccess
{
	/// <summary>
	/// Reads and writes single registry values. Scope 1 is the machine-wide tree (LocalMachine),
	/// scope 2 the user's own (CurrentUser). Keys are left open here: under Mono, closing one
	/// handle of a key loses the values other open handles of it see.
	/// </summary>
	public class CRegIO
	{
		#region private constants
		private const int SCOPE_MACHINE = 1;
		#endregion

		/// <summary>
		/// A missing key or value reads as null. A non-null subKey names a child key of keyPath.
		/// </summary>
		public static void GetRegValue(string keyPath, string valueName, out object value, string subKey, int scope)
		{
			value = null;
			RegistryKey key = GetRoot(scope).OpenSubKey(CombinePath(keyPath, subKey));
			if (key != null)
			{
				value = key.GetValue(valueName);
			}
		}

		/// <summary>
		/// Missing keys on the way are created.
		/// </summary>
		public static void SetRegValue(string keyPath, string valueName, object value, string subKey, int scope)
		{
			GetRoot(scope).CreateSubKey(CombinePath(keyPath, subKey)).SetValue(valueName, value);
		}

		/// <summary>
		/// Copies the machine-wide keyPath\subKeyName, its values and sub-keys, into the user's
		/// tree wherever the user lacks them. Values the user already has are kept.
		/// </summary>
		public static void MergeAllSubKeysAndRegValues(string keyPath, string subKeyName)
		{
			string path = CombinePath(keyPath, subKeyName);
			RegistryKey source = Registry.LocalMachine.OpenSubKey(path);
			RegistryKey target = Registry.CurrentUser.CreateSubKey(path);
			if (source != null)
			{
				MergeKey(source, target);
			}
		}

		private static void MergeKey(RegistryKey source, RegistryKey target)
		{
			foreach (string valueName in source.GetValueNames())
			{
				if (target.GetValue(valueName) == null)
				{
					target.SetValue(valueName, source.GetValue(valueName));
				}
			}
			foreach (string childName in source.GetSubKeyNames())
			{
				MergeKey(source.OpenSubKey(childName), target.CreateSubKey(childName));
			}
		}

		private static RegistryKey GetRoot(int scope)
		{
			return (SCOPE_MACHINE == scope) ? Registry.LocalMachine : Registry.CurrentUser;
		}

		private static string CombinePath(string keyPath, string subKey)
		{
			return (subKey == null) ? keyPath : keyPath + @"\" + subKey;
		}
	}
}
