namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// A data part reference relationship whose target is a media data part.
    /// </summary>
    public interface IMediaReferenceRelationship : IDataPartReferenceRelationship
    {
    }
}
