using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// A slide master of a theme, related from the theme part; its layouts are related from it.
/// </summary>
public sealed class SlideMasterPart : XPart, IFixedContentTypePart
{
    public override string RelationshipType => RelationshipTypes.SlideMaster;

    public override string ContentType => ContentTypes.SlideMaster;

    protected internal override string TargetName => "slideMaster";

    protected internal override string TargetPath => "slideMasters";

    protected override IPart CreatePartCore(string relationshipType) =>
        relationshipType == RelationshipTypes.SlideLayout ? new SlideLayoutPart() : null;
}
