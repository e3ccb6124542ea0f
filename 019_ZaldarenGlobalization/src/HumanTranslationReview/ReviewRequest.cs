/*
 * Base for review requests, which run through Execute with untyped arguments.
 */
namespace Zaldaren.Globalization.HumanTranslationReview
{
    public abstract class ReviewRequest
    {
        public abstract void Execute(params object[] values);
    }
}
