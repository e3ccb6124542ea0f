/*
 * Reads and writes string values under a subkey of the current user's registry hive, and turns any
 * exception into a null or false result instead of letting it escape to the caller.
 */
using System;
using Microsoft.Win32;

namespace Zaldaren.Common.Video.Encoding.UI
{

	internal class RegistrySettings
	{
		private static string registryPath = null;
		public static string RegistryPath
		{
			set
			{
				registryPath = value;
			}
			get
			{
				return registryPath;
			}
		}

		public static string ReadRegistryValue(string regPath, string key)
		{
			try
			{
				string valueReturned = null;
				RegistryKey currentUserKey = Registry.CurrentUser.OpenSubKey(regPath);
				if(currentUserKey != null)
				{
					try
					{
						// A subkey that exists but lacks this value yields an empty string, while
						// a missing subkey or any failure, including a non-string value, yields
						// null.
						valueReturned = (string)currentUserKey.GetValue(key, string.Empty);
					}
					finally
					{
						currentUserKey.Close();
					}
				}
				return valueReturned;
			}
			catch(Exception)
			{
				return null;
			}
		}
		public static bool WriteRegistryValue(string regPath, string key, string value, RegistryValueKind regValKind)
		{
			try
			{
				bool returnValue = false;
				// CreateSubKey opens the subkey or creates it when absent, so a first write works;
				// true is returned only after SetValue succeeds.
				RegistryKey currentUserKey = Registry.CurrentUser.CreateSubKey(regPath);
				if(currentUserKey != null)
				{
					currentUserKey.SetValue(key, value, regValKind);
					returnValue = true;
					currentUserKey.Close();
				}
				return returnValue;
			}
			catch(Exception)
			{
				return false;
			}
		}
		public static bool WriteRegistryValue(string regPath, string key, string value)
		{
			return WriteRegistryValue(regPath, key, value, RegistryValueKind.String);
		}

	}
}
