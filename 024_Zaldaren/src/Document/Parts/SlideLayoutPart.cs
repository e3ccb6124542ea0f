using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// A layout of a slide master, related from its master's part.
/// </summary>
public sealed class SlideLayoutPart : XPart, IFixedContentTypePart
{
    public override string RelationshipType => RelationshipTypes.SlideLayout;

    public override string ContentType => ContentTypes.SlideLayout;

    protected internal override string TargetName => "slideLayout";

    protected internal override string TargetPath => "slideLayouts";
}
