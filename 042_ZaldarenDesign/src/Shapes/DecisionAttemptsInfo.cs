/*
 * Turns a DecisionAttempts value into display text. The counts one to ten become their digits,
 * formatted with the invariant culture so no locale changes them, and Unlimited uses the localized
 * resource string. Any other value throws ArgumentOutOfRangeException, so a new enum member needs
 * a case here.
 */
using System;
using System.Globalization;
using Zaldaren.Design.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Shapes;
internal static class DecisionAttemptsInfo
{
    public static string GetDescription(this DecisionAttempts attempts)
    {
        // For example, DecisionAttempts.Ten gives "10".
        return attempts switch
        {
            DecisionAttempts.One => 1.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Two => 2.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Three => 3.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Four => 4.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Five => 5.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Six => 6.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Seven => 7.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Eight => 8.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Nine => 9.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Ten => 10.ToString(CultureInfo.InvariantCulture),
            DecisionAttempts.Unlimited => DesignResources.Unlimited,
            _ => throw new ArgumentOutOfRangeException(nameof(attempts))
        };
    }
}
