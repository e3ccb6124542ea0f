using System.Collections.Generic;
namespace Zaldaren.Design;

/// <summary>
/// Defines an object that consumes some manifest features.
/// </summary>
/// <remarks>
/// Both ITelemetryManifestFeatureDataProvider (Design Scope) and TelemetryManifestFeatureDataProvider
/// (GUI scope) are implementations of this interface. They different only in that they do not share
/// any code or any other public api.
/// </remarks>
public interface IManifestFeatureData
{
    #region properties
    /// <summary>
    /// A set, so a feature name appears at most once.
    /// </summary>
    ISet<string> ManifestFeatureNames { get; }
    #endregion
}
