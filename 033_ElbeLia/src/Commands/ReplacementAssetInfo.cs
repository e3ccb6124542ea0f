/*
 * Holds the old and new asset of a replacement. The constructor throws ArgumentNullException for
 * either null, and both character configurations are always null.
 */
using System;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;
using IAsset = Zaldaren.Design.IAsset;

namespace ElbeLia.Commands;

internal sealed class ReplacementAssetInfo : IReplacementAssetInfo
{
    public IAsset OldAsset { get; }

    public IAsset NewAsset { get; }

    public ReplacementAssetInfo(IAsset oldAsset, IAsset newAsset)
    {
        OldAsset = oldAsset ?? throw new ArgumentNullException(nameof(oldAsset));
        NewAsset = newAsset ?? throw new ArgumentNullException(nameof(newAsset));
    }

    public ICharacterConfiguration? OldCharacterConfiguration => null;

    public ICharacterConfiguration? NewCharacterConfiguration => null;
}
