/*
 * Creates character picture shapes on a slide through CharacterShapeFactory, with or without an
 * explicit name, and wraps each in PictureWrapper. Both overloads cast the created shape to
 * IPictureShape, so any other shape type throws InvalidCastException.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Characters;
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Import.Common.Characters
{
    internal sealed class ShapeFactory : IShapeFactory
    {
        public IPicture Create(ISlideBase slide, ICharacterConfiguration characterConfiguration, string name)
        {
            return new PictureWrapper((IPictureShape)CharacterShapeFactory.Create(slide.SlideBase, characterConfiguration, name));
        }

        public IPicture Create(ISlideBase slide, ICharacterConfiguration characterConfiguration)
        {
            return new PictureWrapper((IPictureShape)CharacterShapeFactory.Create(slide.SlideBase, characterConfiguration));
        }
    }
}
