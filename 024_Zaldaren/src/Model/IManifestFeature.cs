/*
 * A manifest feature's name and whether it is available.
 */
namespace Zaldaren.Model;

public interface IManifestFeature
{
    string FeatureName { get; }
    bool IsAvailable { get; }
}
