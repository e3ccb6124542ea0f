namespace Zaldaren.Design.Internal
{
    using System;

    /// <summary>
    /// Represents an exception of type <see cref="VideoThumbnailCaptureException"/>.
    /// </summary>
    internal sealed class VideoThumbnailCaptureException : Exception
    {
        /// <summary>
        /// There is no message and no inner exception, so catchers can tell it apart only by its
        /// type.
        /// </summary>
        public VideoThumbnailCaptureException()
        {
        }
    }
}
