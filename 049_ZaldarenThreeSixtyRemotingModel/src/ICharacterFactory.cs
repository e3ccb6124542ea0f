/*
 * Extends the model's character factory and a package factory over character metadata. It adds a
 * character library and three renderers: illustrated, photographic and metadata.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ICharacterFactory : Zaldaren.ThreeSixty.Model.ICharacterFactory, IPackageFactory<ICharacterMeta>
    {
        ICharacterLibrary Library { get; }
        IIllustratedCharacterRenderer IllustratedCharacterRenderer { get; }
        IPhotographicCharacterRenderer PhotographicCharacterRenderer { get; }
        ICharacterMetaRenderer CharacterMetaRenderer { get; }
    }
}
