using System.Text;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Text of controls and menus that carries '&amp;' mnemonic markers.
    /// </summary>
    public static class MnemonicExtensions
    {
        /// <summary>
        /// The text without its mnemonic markers: a single '&amp;' is dropped, "&amp;&amp;" becomes '&amp;'.
        /// </summary>
        public static string StripMnemonic(this string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('&') < 0)
            {
                return text;
            }

            var builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '&')
                {
                    if (i + 1 < text.Length && text[i + 1] == '&')
                    {
                        builder.Append('&');
                        i++;
                    }

                    continue;
                }

                builder.Append(text[i]);
            }

            return builder.ToString();
        }
    }
}
