/*
 * Writable asset carrying a settable character shape configuration.
 */
using Zaldaren.Design.Characters;

namespace Zaldaren.Design;

public interface IMutableCharacterAsset : IMutableAsset
{
    #region properties
    ICharacterShapeConfiguration Configuration { get; set; }
    #endregion
}
