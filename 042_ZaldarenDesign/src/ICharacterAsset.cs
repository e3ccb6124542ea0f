/*
 * An asset that also exposes a character shape configuration.
 */
using Zaldaren.Design.Characters;
namespace Zaldaren.Design;

public interface ICharacterAsset : IAsset
{
    ICharacterShapeConfiguration Configuration { get; }
}
