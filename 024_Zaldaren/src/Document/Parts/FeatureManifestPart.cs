using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// The list of features the saved content uses, related from the package; written last, when every feature is known.
/// </summary>
public sealed class FeatureManifestPart : XPart
{
    public override string RelationshipType => RelationshipTypes.FeatureManifest;

    protected internal override string TargetName => "featureManifest";

    protected internal override string TargetPath => "docProps";
}
