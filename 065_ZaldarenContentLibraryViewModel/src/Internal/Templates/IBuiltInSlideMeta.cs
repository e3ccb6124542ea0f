/*
 * Extends slide metadata for built-in slides with the slide object itself and two descriptions:
 * one of the slide and one of its type.
 */
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates;

internal interface IBuiltInSlideMeta : ISlideMeta
{
    IBuiltInSlide Slide { get; }

    string SlideDescription { get; }

    string SlideTypeDescription { get; }
}
