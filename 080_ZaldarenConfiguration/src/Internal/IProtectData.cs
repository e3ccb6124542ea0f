/*
 * Internal contract converting a SecureString to a protected string and back.
 */
using System.Security;

namespace Zaldaren.Configuration.Internal
{
	internal interface IProtectData
	{
		string Protect(SecureString value);
		SecureString Unprotect(string value);
	}
}
