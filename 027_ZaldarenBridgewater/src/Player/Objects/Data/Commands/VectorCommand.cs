using System;
using System.Text;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    /// Base of the vector drawing commands. ToString gives a command's compact form: its one
    /// character id followed by its values as fixed-width base-64 numbers.
    /// </summary>
    [Serializable]
    public abstract class VectorCommand : bwInfiniteLifetimeMarshalByRefObject
    {
        private const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz+/";

        /// <summary>
        /// A non-negative whole number in base 64, left-padded with "0" to the given width; a
        /// longer number keeps all its digits.
        /// </summary>
        protected static string UBase10toN(long value, int digits)
        {
            var encoding = new StringBuilder();
            var remaining = Math.Abs(value);
            do
            {
                encoding.Insert(0, Digits[(int)(remaining % 64)]);
                remaining /= 64;
            } while (remaining > 0);

            while (encoding.Length < digits)
            {
                encoding.Insert(0, '0');
            }

            return encoding.ToString();
        }

        /// <summary>
        /// A whole number (the value rounded) in base 64; a negative one starts with "-".
        /// </summary>
        protected static string Base10toN(double value, int digits)
        {
            var rounded = (long)Math.Round(value, MidpointRounding.AwayFromZero);
            return (rounded < 0 ? "-" : string.Empty) + UBase10toN(rounded, digits);
        }

        /// <summary>
        /// A number with two decimals: the value times 100, rounded, in base 64; a negative one
        /// starts with "-".
        /// </summary>
        protected static string FBase10toN(double value, int digits) => Base10toN(value * 100, digits);
    }
}
