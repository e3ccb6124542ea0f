/*
 * Checks that the 4:3 and 16:9 versions match, either by slides or by thumbnails, and turns a
 * validation result into an error message.
 */
using Zaldaren.Model;
using System.Collections.Generic;
using System.Drawing;

namespace ElbeLia.Packaging.Templates.Model;

internal interface ISlideValidator
{
    SlideValidationResult Validate(
        IList<ITemplateSlide> fourThreeSlides,
        IList<ITemplateSlide> sixteenNineSlides);

    SlideValidationResult Validate(
        IList<Image> fourThreeThumbnails,
        IList<Image> sixteenNineThumbnails);

    string GetErrorMessage(SlideValidationResult validationResult);
}
