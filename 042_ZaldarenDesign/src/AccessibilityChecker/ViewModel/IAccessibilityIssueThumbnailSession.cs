/*
 * Disposable per-issue thumbnail session: request on demand, cancel, switch issue, read image and
 * loading flag, observe ThumbnailChanged.
 */
using System;
using System.Windows.Media.Imaging;
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

internal interface IAccessibilityIssueThumbnailSession : IDisposable
{
    event EventHandler ThumbnailChanged;

    BitmapImage Thumbnail { get; }
    bool IsLoading { get; }

    void RequestIfNeeded();
    void Cancel();
    void UpdateIssue(IPotentialIssue issue);
}
