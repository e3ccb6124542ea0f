using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Model;
using ElbeLia.Properties;

namespace ElbeLia.Packaging.Templates.Model;

/// <summary>
/// Checks that the 4:3 and 16:9 projects hold matching slides: the same count and, while title
/// validation is on in the dialog's settings, the same titles in the same order.
/// </summary>
internal sealed class SlideValidator : ISlideValidator
{
    public SlideValidationResult Validate(IList<ITemplateSlide> fourThreeSlides, IList<ITemplateSlide> sixteenNineSlides)
    {
        if (fourThreeSlides.Count != sixteenNineSlides.Count)
        {
            return CountMismatch(fourThreeSlides.Count, sixteenNineSlides.Count);
        }

        if (Properties.Settings.Default.IsSlideTitleValidationEnabled)
        {
            for (int i = 0; i < fourThreeSlides.Count; i++)
            {
                if (!string.Equals(fourThreeSlides[i].Title, sixteenNineSlides[i].Title, StringComparison.Ordinal))
                {
                    return new SlideValidationResult(SlideValidationFailureReason.SlideTitlesInconsistent,
                        $"{i + 1}: {fourThreeSlides[i].Title} / {sixteenNineSlides[i].Title}");
                }
            }
        }

        return new SlideValidationResult(SlideValidationFailureReason.None);
    }

    public SlideValidationResult Validate(IList<Image> fourThreeThumbnails, IList<Image> sixteenNineThumbnails)
    {
        return fourThreeThumbnails.Count != sixteenNineThumbnails.Count
            ? CountMismatch(fourThreeThumbnails.Count, sixteenNineThumbnails.Count)
            : new SlideValidationResult(SlideValidationFailureReason.None);
    }

    public string GetErrorMessage(SlideValidationResult validationResult)
    {
        string message = validationResult.Reason switch
        {
            SlideValidationFailureReason.SlideCountMismatch => Resources.ValidationFailureSlideCountMismatch,
            SlideValidationFailureReason.SlideTitlesInconsistent => Resources.ValidationFailureSlideTitlesInconsistent,
            _ => string.Empty
        };

        return validationResult.AdditionalInformation == null
            ? message
            : message + Environment.NewLine + validationResult.AdditionalInformation;
    }

    private static SlideValidationResult CountMismatch(int fourThreeCount, int sixteenNineCount) =>
        new SlideValidationResult(SlideValidationFailureReason.SlideCountMismatch, $"4:3: {fourThreeCount}, 16:9: {sixteenNineCount}");
}
