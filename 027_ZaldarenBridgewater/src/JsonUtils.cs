/*
 * Encodes variable text by escaping literal carets and percents, then turning &_player...;
 * references into %_player...% markers.
 */
using System;
using System.Text.RegularExpressions;

namespace Zaldaren.Bridgewater
{
   public class JsonUtils
    {
        public static string EncodeVarText(string text)
        {
            if (String.IsNullOrEmpty(text)) return text;
            return Regex.Replace(EscapeVarText(text), @"&(_player(.*?));", @"%$1%");
        }

        public static string EscapeVarText(string text)
        {
            // Carets are doubled first so the carets added around percents are not doubled again.
            return text.Replace("^", "^^").Replace("%","^%^");
        }
    }
}
