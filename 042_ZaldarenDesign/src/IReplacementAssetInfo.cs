/*
 * Describes an asset swap: the old and new asset, each with its character configuration.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design
{
    public interface IReplacementAssetInfo
    {
        IAsset OldAsset { get; }
        IAsset NewAsset { get; }
        public ICharacterConfiguration OldCharacterConfiguration { get; }
        public ICharacterConfiguration NewCharacterConfiguration { get; }
    }
}
