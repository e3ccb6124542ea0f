/*
 * Puts content into a placeholder: an image from a file path or an image container, each under a
 * named transaction, or a video from a file path with a display name.
 */
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Commands
{
    internal interface IPlaceholderItemInserter
    {
        void InsertPlaceholderImage(IPlaceholder placeholder, string imageFilePath, string transactionName);
        void InsertPlaceholderImage(IPlaceholder placeholder, IImageContainer imageContainer, string displayName, string transactionName);
        void InsertPlaceholderVideo(IPlaceholder placeholder, string videoFilePath, string displayName);
    }
}
