/*
 * Lists feedback ratings, split into positive or negative and implicit or explicit, each mapped by
 * ApiString to its wire string.
 */
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model.AI;

public enum FeedbackRating
{
    [ApiString("implicit_positive")]
    ImplicitPositive,

    [ApiString("explicit_positive")]
    ExplicitPositive,

    [ApiString("implicit_negative")]
    ImplicitNegative,

    [ApiString("explicit_negative")]
    ExplicitNegative
}
