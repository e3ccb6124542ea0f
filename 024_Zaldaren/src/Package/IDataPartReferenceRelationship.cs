/*
 * A reference relationship to a data part, set up through Initialize with its container, part,
 * relationship type and id.
 */
namespace Zaldaren.Package;

public interface IDataPartReferenceRelationship : IReferenceRelationship
{
    IDataPart DataPart { get; }

    void Initialize(IPartContainer container, IDataPart dataPart, string relationshipType, string id);
}
