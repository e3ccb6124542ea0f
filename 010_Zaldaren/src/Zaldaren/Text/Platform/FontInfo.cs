/*
 * Exposes a stored info string and converts a packed four-byte tag into text.
 */
using System.Text;

namespace Zaldaren.Text.Platform
{
    public class FontInfo
    {
        private string info;

        public string Info
        {
            get { return info; }
        }

        public static string TagToString(int tag)
        {
            // Reads the low byte first, so 0x64636261 becomes "abcd"; each byte maps to the char
            // with the same code.
            StringBuilder stringBuilder = new StringBuilder(4);
            stringBuilder.Append((char)(byte)tag);
            stringBuilder.Append((char)(byte)(tag >> 8));
            stringBuilder.Append((char)(byte)(tag >> 16));
            stringBuilder.Append((char)(byte)(tag >> 24));

            return stringBuilder.ToString();
        }
    }
}
