/*
 * Converts in both directions between a SecureString and bytes in a given encoding. ToByteArray
 * copies the secret into unmanaged UTF-16 memory, reads it back one char at a time, encodes it,
 * and then wipes and frees the unmanaged copy even if encoding throws.
 */
namespace Zaldaren.Configuration.Internal;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

internal static class SecureStringExtensions
{
    public static byte[] ToByteArray(this SecureString value, Encoding encoding)
    {
        var unmanagedString = IntPtr.Zero;
        var characters = new List<Char>();
        try
        {
            unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(value);
            for (var i = 0; i < value.Length; i++)
            {
                // Each UTF-16 code unit spans two bytes, so a length-3 string is read at offsets
                // 0, 2 and 4.
                var item = Marshal.ReadInt16(unmanagedString, i * 2);
                characters.Add((char)item);
            }

            return encoding.GetBytes(characters.ToArray());
        }
        finally
        {
            Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
        }
    }

    public static SecureString ToSecureString(this byte[] value, Encoding encoding)
    {
        var secure = new SecureString();
        var chars = encoding.GetChars(value);
        foreach (var character in chars)
        {
            secure.AppendChar(character);
        }

        // Callers receive a sealed secret that cannot be appended to or changed.
        secure.MakeReadOnly();
        return secure;
    }
}
