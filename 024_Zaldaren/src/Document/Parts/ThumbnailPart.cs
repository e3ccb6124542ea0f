using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// The package's thumbnail image (JPEG), related from the package.
/// </summary>
public sealed class ThumbnailPart : XPart
{
    public override string RelationshipType => RelationshipTypes.Thumbnail;

    protected internal override string TargetName => "thumbnail";

    protected internal override string TargetPath => "docProps";

    internal override string TargetFileExtension => ".jpeg";
}
