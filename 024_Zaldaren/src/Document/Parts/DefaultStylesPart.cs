using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// The project's default shape appearances, related from the main part.
/// </summary>
public sealed class DefaultStylesPart : XPart, IFixedContentTypePart
{
    public override string RelationshipType => RelationshipTypes.DefaultStyles;

    public override string ContentType => ContentTypes.DefaultStyles;

    protected internal override string TargetName => "defaultStyles";

}
