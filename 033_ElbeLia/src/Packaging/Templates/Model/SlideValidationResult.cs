/*
 * Immutable result of a slide validation: a reason, which callers treat as success when it is
 * None, and optional extra text.
 */
namespace ElbeLia.Packaging.Templates.Model
{
    internal class SlideValidationResult
    {
        /// <summary>
        /// Leaves AdditionalInformation null.
        /// </summary>
        internal SlideValidationResult(SlideValidationFailureReason reason)
        {
            Reason = reason;
        }

        internal SlideValidationResult(SlideValidationFailureReason reason, string additionalInformation)
        {
            Reason = reason;
            AdditionalInformation = additionalInformation;
        }

        internal SlideValidationFailureReason Reason { get; }

        internal string AdditionalInformation { get; }
    }
}
