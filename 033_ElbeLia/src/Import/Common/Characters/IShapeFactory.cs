/*
 * Creates a picture on a slide from a character configuration, either with an explicit name or
 * without one.
 */
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Import.Common.Characters;

internal interface IShapeFactory
{
    IPicture Create(ISlideBase slide, ICharacterConfiguration characterConfiguration, string name);
    IPicture Create(ISlideBase slide, ICharacterConfiguration characterConfiguration);
}
