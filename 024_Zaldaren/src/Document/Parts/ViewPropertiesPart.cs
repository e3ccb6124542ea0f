using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// The editor's view settings (grid, guides, snapping) of a project, related from the main part.
/// </summary>
public sealed class ViewPropertiesPart : XPart, IFixedContentTypePart
{
    public override string RelationshipType => RelationshipTypes.ViewProperties;

    public override string ContentType => ContentTypes.ViewProperties;

    protected internal override string TargetName => "viewProps";

}
