/*
 * Central access point for character services: a package factory over ICharacterMeta that also
 * exposes the library, the illustrated and photographic factories and renderers, the meta
 * renderer, the configuration factory and the id map.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterFactory : IPackageFactory<ICharacterMeta>
    {
        ICharacterLibrary Library { get; }
        IIllustratedCharacterFactory IllustratedCharacterFactory { get; }
        IPhotographicCharacterFactory PhotographicCharacterFactory { get; }
        ICharacterMetaRenderer CharacterMetaRenderer { get; }
        IIllustratedCharacterRenderer IllustratedCharacterRenderer { get; }
        IPhotographicCharacterRenderer PhotographicCharacterRenderer { get; }
        ICharacterConfigurationFactory CharacterConfigurationFactory { get; }
        ICharacterMap CharacterMap { get; }
    }
}
