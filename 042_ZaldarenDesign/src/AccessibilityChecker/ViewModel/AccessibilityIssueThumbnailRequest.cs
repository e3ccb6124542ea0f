/*
 * Holds one thumbnail request in one of two forms: an image that is already available, or a
 * begin/end delegate pair in the asynchronous pattern that must be started and finished later. The
 * first constructor leaves both delegates null, and that is how consumers tell the two forms
 * apart.
 */
namespace Zaldaren.Design.AccessibilityChecker.ViewModel
{
    using Zaldaren.Model;
    using System;
    using System.Windows.Media.Imaging;

    internal sealed class AccessibilityIssueThumbnailRequest
    {
        public BitmapImage CompletedThumbnail { get; }

        public Func<AsyncCallback, IAsyncResult> BeginGetThumbnail { get; }

        public Func<IAsyncResult, IThumbnail> EndGetThumbnail { get; }

        public AccessibilityIssueThumbnailRequest(BitmapImage completedThumbnail)
        {
            CompletedThumbnail = completedThumbnail;
        }

        public AccessibilityIssueThumbnailRequest(Func<AsyncCallback, IAsyncResult> beginGetThumbnail, Func<IAsyncResult, IThumbnail> endGetThumbnail)
        {
            // Both delegates are required, so a null for either throws.
            BeginGetThumbnail = beginGetThumbnail ?? throw new ArgumentNullException(nameof(beginGetThumbnail));
            EndGetThumbnail = endGetThumbnail ?? throw new ArgumentNullException(nameof(endGetThumbnail));
        }
    }
}
