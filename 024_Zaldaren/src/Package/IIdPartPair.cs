/*
 * Pairs a relationship id with a part.
 */
namespace Zaldaren.Package;

public interface IIdPartPair
{
    string RelationshipId { get; }

    IPart Part { get; }
}
