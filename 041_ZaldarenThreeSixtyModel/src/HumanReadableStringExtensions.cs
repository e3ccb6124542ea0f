using System;
using System.Text.RegularExpressions;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Spells an enum member as words: "DownloadFailed" becomes "Download Failed".
    /// </summary>
    public static class HumanReadableStringExtensions
    {
        public static string ToHumanReadableString(this Enum value)
        {
            return Regex.Replace(value.ToString(), "(?<=[a-z0-9])(?=[A-Z])", " ");
        }
    }
}
