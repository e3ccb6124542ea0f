using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// The package's extended file properties (company, application, version), related from the package.
/// </summary>
public sealed class ExtendedFilePropertiesPart : XPart
{
    public override string RelationshipType => RelationshipTypes.ExtendedFileProperties;

    protected internal override string TargetName => "app";

    protected internal override string TargetPath => "docProps";
}
