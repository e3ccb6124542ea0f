using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Zaldaren.Configuration.Internal
{
	/// <summary>
	/// Encrypts secrets for the current user (DPAPI) and gives them back as Base64 text.
	/// </summary>
	internal sealed class ProtectData : IProtectData
	{
		public string Protect(SecureString value)
		{
			var plain = Encoding.UTF8.GetBytes(ToUnsecureString(value));
			try
			{
				return Convert.ToBase64String(ProtectedData.Protect(plain, null, DataProtectionScope.CurrentUser));
			}
			finally
			{
				Array.Clear(plain, 0, plain.Length);
			}
		}

		public SecureString Unprotect(string value)
		{
			var plain = ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser);
			try
			{
				var result = new SecureString();
				foreach (var c in Encoding.UTF8.GetString(plain))
				{
					result.AppendChar(c);
				}

				result.MakeReadOnly();
				return result;
			}
			finally
			{
				Array.Clear(plain, 0, plain.Length);
			}
		}

		private static string ToUnsecureString(SecureString value)
		{
			var pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
			try
			{
				return Marshal.PtrToStringUni(pointer);
			}
			finally
			{
				Marshal.ZeroFreeGlobalAllocUnicode(pointer);
			}
		}
	}
}
