using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// A slide of the project, related from the main part.
/// </summary>
public sealed class SlidePart : XPart, IFixedContentTypePart
{
    public override string RelationshipType => RelationshipTypes.Slide;

    public override string ContentType => ContentTypes.Slide;

    protected internal override string TargetName => "slide";

    protected internal override string TargetPath => "slides";
}
