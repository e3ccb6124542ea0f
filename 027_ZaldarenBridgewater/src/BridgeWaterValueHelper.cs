/*
 * Extension methods that turn bools and numbers into the strings Bridgewater variables use. Bools
 * become lowercase true/false, and numbers use the invariant culture so the output does not depend
 * on the machine's locale.
 */
using System.Globalization;

namespace Zaldaren.Bridgewater
{
    /// <summary>
    /// Helpers methods for generating variable values compatible with bridgewater
    /// </summary>
    public static class BridgeWaterValueHelper
    {
        #region Fields

        private const string TrueString = "true";
        private const string FalseString = "false";

        #endregion

        #region Methods

        public static string GetBooleanString(this bool value)
        {
            return value ? TrueString : FalseString;
        }

        public static string GetNumberString(this int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetNumberString(this uint value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Example: 1.5f gives "1.5" even under a culture that writes "1,5".
        /// </summary>
        public static string GetNumberString(this float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
