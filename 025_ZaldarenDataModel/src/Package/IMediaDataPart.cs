namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// A data part holding media (an image, audio or video), reached through media reference
    /// relationships.
    /// </summary>
    public interface IMediaDataPart : IDataPart
    {
    }
}
