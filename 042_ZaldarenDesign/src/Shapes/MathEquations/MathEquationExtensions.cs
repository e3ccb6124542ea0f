/*
 * Reports two analytics flags for a math equation, one for a non-empty alt text and one for a
 * non-empty long description.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.MathEquations;

public static class MathEquationExtensions
{
    public static IDictionary<string, object> BuildMathEquationAnalytics(
        this IMathEquation mathEquation)
    {
        return new Dictionary<string, object>
        {
            {"has-short-description", !string.IsNullOrEmpty(mathEquation.AltText)},
            {"has-long-description", !string.IsNullOrEmpty(mathEquation.LongDescription)}
        };
    }
}
