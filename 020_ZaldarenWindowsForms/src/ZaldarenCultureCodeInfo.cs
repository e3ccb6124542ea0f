using System;
using System.Globalization;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Maps each ZaldarenCultureCode member to the name of its language, in the language of the
    /// user interface.
    /// </summary>
    internal static class ZaldarenCultureCodeInfo
    {
        public static string GetDescription(this ZaldarenCultureCode zaldarenCultureCode)
        {
            string name = zaldarenCultureCode switch
            {
                ZaldarenCultureCode.English => "en",
                ZaldarenCultureCode.French => "fr",
                ZaldarenCultureCode.German => "de",
                ZaldarenCultureCode.Spanish => "es",
                _ => throw new ArgumentOutOfRangeException(nameof(zaldarenCultureCode)),
            };
            return CultureInfo.GetCultureInfo(name).DisplayName;
        }
    }
}
