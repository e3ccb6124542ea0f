namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// A part type whose content type is fixed by the type itself, so adding one needs no content
    /// type.
    /// </summary>
    public interface IFixedContentTypePart
    {
        string ContentType { get; }
    }
}
