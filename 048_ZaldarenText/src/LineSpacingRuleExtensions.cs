/*
 * Reports whether a possibly null line spacing rule is Exactly or Multiple; null and every other
 * rule give false.
 */
using Zaldaren.Enums;
using JetBrains.Annotations;

namespace Zaldaren.Text
{
    public static class LineSpacingRuleExtensions
    {
        [Pure]
        public static bool IsScalable(this LineSpacingRule? lineSpacingRule)
        {
            return lineSpacingRule == LineSpacingRule.Exactly
                   || lineSpacingRule == LineSpacingRule.Multiple;
        }
    }
}
