/*
 * Describes a relationship held by a container: its id, its type and its settable Container.
 */
using System;

namespace Zaldaren.DataModel.Package
{
    public interface IReferenceRelationship
    {
        string Id { get; }

        IPartContainer Container { get; set; }

        string RelationshipType { get; }

        /// <summary>
        /// Takes the target URI, whether it is external, the relationship type and the id.
        /// </summary>
        void Initialize(Uri targetUri, bool isExternal, string relationshipType, string id);
    }
}
