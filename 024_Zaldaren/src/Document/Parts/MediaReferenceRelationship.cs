using System;
using Zaldaren.Package;

namespace Zaldaren.Document.Parts;

/// <summary>
/// A relationship from a part (or the package) to a media data part it uses.
/// </summary>
public class MediaReferenceRelationship : IMediaReferenceRelationship
{
    public string Id { get; private set; }

    public IPartContainer Container { get; set; }

    public string RelationshipType { get; private set; } = RelationshipTypes.Media;

    public IDataPart DataPart { get; private set; }

    public void Initialize(IPartContainer container, IDataPart dataPart, string relationshipType, string id)
    {
        Container = container;
        DataPart = dataPart;
        Initialize(dataPart.Uri, false, relationshipType, id);
    }

    public void Initialize(Uri targetUri, bool isExternal, string relationshipType, string id)
    {
        RelationshipType = relationshipType;
        Id = id;
    }
}
