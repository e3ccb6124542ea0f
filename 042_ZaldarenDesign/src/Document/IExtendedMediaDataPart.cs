using Zaldaren.Package;

namespace Zaldaren.Design.Document
{
    /// <summary>
    /// A media data part that reports not only the type of media data it represents but what type
    /// of team part it represents (i.e video process templates).
    /// </summary>
    public interface IExtendedMediaDataPart : IMediaDataPart
    {
        /// <summary>
        /// Adds the part's kind on top of the media type that IMediaDataPart reports.
        /// </summary>
        MediaDataPartType MediaDataPartType { get; }
    }
}
