using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// The project's player settings, related from the main part.
/// </summary>
public sealed class PlayerDataPart : XPart, IFixedContentTypePart
{
    public override string RelationshipType => RelationshipTypes.PlayerData;

    public override string ContentType => ContentTypes.PlayerData;

    protected internal override string TargetName => "playerProps";

}
