/*
 * Rounds integers to a multiple of a step: up goes toward positive infinity, down toward negative
 * infinity; exact multiples return unchanged.
 */
using Zaldaren;
using System;

namespace Zaldaren.Design
{
    public static class Int32Extensions
    {
        public static int RoundUpToNearest(this int number, uint multipleOf)
        {

            if (number == 0)
            {
                return number;
            }

            var remainder = number % (int)multipleOf;

            if (remainder == 0)
            {
                return number;
            }

            if (number < 0)
            {
                // C# remainder keeps the dividend's sign, so for -7 and 3 it is -1, giving -(7 -
                // 1) = -6.
                return -(Math.Abs(number) - Math.Abs(remainder));
            }
            // For 7 and 3: 7 + (3 - 1) = 9.
            return number + ((int)multipleOf - remainder);
        }


        public static int RoundDownToNearest(this int number, uint multipleOf)
        {
            if (number == 0)
            {
                return number;
            }

            if (number % multipleOf == 0)
            {
                return number;
            }

            if (number < 0)
            {
                // For -7 and 3, 7 rounds up to 9, giving -9.
                return -Math.Abs(number).RoundUpToNearest(multipleOf);
            }

            return number - number % (int)multipleOf;
            
        }


    }
}
