/*
 * A reference relationship that also carries the data part it points at.
 */
namespace Zaldaren.DataModel.Package
{
    public interface IDataPartReferenceRelationship : IReferenceRelationship
    {
        IDataPart DataPart { get; }

        /// <summary>
        /// Takes the container, data part, relationship type and id.
        /// </summary>
        void Initialize(IPartContainer container, IDataPart dataPart, string relationshipType, string id);
    }
}
