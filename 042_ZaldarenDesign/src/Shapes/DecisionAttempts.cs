/*
 * Attempt counts; each value from One to Ten equals its count.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.Shapes
{
    [LocalizableDescription(typeof(DecisionAttemptsInfo))]
    public enum DecisionAttempts
    {
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Ten = 10,
        /// <summary>
        /// Sorts after Ten in numeric comparisons.
        /// </summary>
        Unlimited = 10000
    }
}
