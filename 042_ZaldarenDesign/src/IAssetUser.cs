using Zaldaren.Model;
namespace Zaldaren.Design;

/// <summary>
/// Zaldaren object that can hold assets
/// </summary>
public interface IAssetUser : IAssetConsumer
{
    void AddAssetReference(IAssetUsageCalculator calculator);
    /// <summary>
    /// Called when a held asset is swapped for a replacement.
    /// </summary>
    void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo);
}
