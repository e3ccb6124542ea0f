/*
 * Wraps a slide list control to read its selected scene, all its slides and its selected slides as
 * read-only lists.
 */
namespace ElbeLia.TeamSlides;

using System.Collections.Generic;
using Zaldaren.Design;
using ElbeLia.Storyboard;

internal interface ISlideListControlWrapper
{
    IScene SelectedScene();

    IReadOnlyList<ISlideBase> GetSlides();

    IReadOnlyList<ISlide> SelectedSlides();
}
