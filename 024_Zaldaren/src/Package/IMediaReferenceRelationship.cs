namespace Zaldaren.Package;

public interface IMediaReferenceRelationship : IDataPartReferenceRelationship
{
}
