/*
 * Provides the slides of the selected scene and the selected slides.
 */
using System.Collections.Generic;
namespace ElbeLia.TeamSlides;

using Zaldaren.Design;

internal interface IIncludedSlides
{
    IEnumerable<ISlide> SelectedScene { get; }

    IEnumerable<ISlide> SelectedSlides { get; }
}
