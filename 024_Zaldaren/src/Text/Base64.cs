using System;
using System.Text;

namespace Zaldaren.Text
{
    /// <summary>
    /// Text to and from its Base64 form (of its UTF-8 bytes); null reads as empty text.
    /// </summary>
    public static class Base64
    {
        public static string Encode(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));

        public static string Decode(string base64) => Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? string.Empty));
    }
}
