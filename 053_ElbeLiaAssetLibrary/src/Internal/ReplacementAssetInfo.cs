using System;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;
using IAsset = Zaldaren.Design.IAsset;

namespace ElbeLia.AssetLibrary.Internal;

/// <summary>
/// Used by Asset Library to replace assets
/// </summary>
/// <seealso cref="Zaldaren.Design.IReplacementAssetInfo" />
internal sealed class ReplacementAssetInfo : IReplacementAssetInfo
{
    /// <summary>
    /// Gets the old actor asset info.
    /// </summary>
    /// <value>The old actor asset info.</value>
    public IAsset OldAsset
    { get; }

    /// <summary>
    /// Gets the new actor asset info.
    /// </summary>
    /// <value>The new actor asset info.</value>
    public IAsset NewAsset
    { get; }

    /// <summary>
    /// Gets the old character configuration.
    /// </summary>
    public ICharacterConfiguration OldCharacterConfiguration
    { get; }

    /// <summary>
    /// Gets the new character configuration.
    /// </summary>
    public ICharacterConfiguration NewCharacterConfiguration
    { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReplacementAssetInfo"/> class.
    /// </summary>
    /// <param name="oldAsset">The old actor asset information.</param>
    /// <param name="newAsset">The new actor asset information.</param>
    /// <exception cref="ArgumentNullException">
    /// oldAsset
    /// or
    /// newAsset
    /// </exception>
    public ReplacementAssetInfo(IAsset oldAsset, IAsset newAsset)
    {
        // Both assets are required; the character configurations stay null when this constructor
        // is used alone.
        OldAsset = oldAsset ?? throw new ArgumentNullException(nameof(oldAsset));
        NewAsset = newAsset ?? throw new ArgumentNullException(nameof(newAsset));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReplacementAssetInfo" /> class.
    /// </summary>
    /// <param name="oldAsset">The old Asset information.</param>
    /// <param name="newAsset">The new Asset information.</param>
    /// <param name="oldCharacterConfiguration">The old character configuration.</param>
    /// <param name="newCharacterConfiguration">The new character configuration.</param>
    /// <exception cref="System.ArgumentNullException">
    /// oldCharacterConfiguration
    /// or
    /// newCharacterConfiguration
    /// </exception>
    public ReplacementAssetInfo(IAsset oldAsset, IAsset newAsset, ICharacterConfiguration oldCharacterConfiguration,
        ICharacterConfiguration newCharacterConfiguration) : this(oldAsset, newAsset)
    {
        // The chained constructor has already checked both assets, so the four-argument form
        // guarantees that all four values are non-null.
        OldCharacterConfiguration = oldCharacterConfiguration ?? throw new ArgumentNullException(nameof(oldCharacterConfiguration));
        NewCharacterConfiguration = newCharacterConfiguration ?? throw new ArgumentNullException(nameof(newCharacterConfiguration));
    }
}
