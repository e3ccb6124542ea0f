/*
 * Builds the two character renderers directly, without a container. The illustrated renderer also
 * gets a new SVG renderer, while the photographic one needs only the library and the creator.
 */
using Zaldaren.Characters.Rendering.Internal;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Characters.Rendering
{
    public static class Factory
    {
        public static IIllustratedCharacterRenderer CreateIllustratedCharacterRenderer(ICharacterLibrary characterLibrary, ICharacterCreator characterCreator)
        {
            // Each call makes a new SvgCharacterRenderer, so no instance is shared.
            return new IllustratedCharacterRenderer(characterLibrary, characterCreator, new SvgCharacterRenderer());
        }

        public static IPhotographicCharacterRenderer CreatePhotographicCharacterRenderer(ICharacterLibrary characterLibrary, ICharacterCreator characterCreator)
        {
            return new PhotographicCharacterRenderer(characterLibrary, characterCreator);
        }
    }
}
