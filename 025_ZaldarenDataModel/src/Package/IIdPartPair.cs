/*
 * Pairs a relationship id with the part it identifies.
 */
namespace Zaldaren.DataModel.Package
{
    public interface IIdPartPair
    {
        string RelationshipId { get; }

        IPart Part { get; }
    }
}
