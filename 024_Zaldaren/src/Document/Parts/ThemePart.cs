using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// A theme (its colours, fonts and slide masters), related from the main part; its masters are related from it.
/// </summary>
public sealed class ThemePart : XPart, IFixedContentTypePart
{
    public override string RelationshipType => RelationshipTypes.Theme;

    public override string ContentType => ContentTypes.Theme;

    protected internal override string TargetName => "theme";

    protected internal override string TargetPath => "theme";

    protected override IPart CreatePartCore(string relationshipType) =>
        relationshipType == RelationshipTypes.SlideMaster ? new SlideMasterPart() : null;
}
