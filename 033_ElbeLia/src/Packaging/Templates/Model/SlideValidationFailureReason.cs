/*
 * Reasons a slide validation can fail. None is the default value.
 */
namespace ElbeLia.Packaging.Templates.Model;

internal enum SlideValidationFailureReason
{
    None,
    SlideCountMismatch,
    SlideTitlesInconsistent
}
