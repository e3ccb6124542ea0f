using Zaldaren.Package;

namespace Zaldaren.Document;

/// <summary>
/// A child part with the id of the relationship that targets it.
/// </summary>
internal sealed class IdPartPair : IIdPartPair
{
    public IdPartPair(string relationshipId, IPart part)
    {
        RelationshipId = relationshipId;
        Part = part;
    }

    public string RelationshipId { get; }

    public IPart Part { get; }
}
