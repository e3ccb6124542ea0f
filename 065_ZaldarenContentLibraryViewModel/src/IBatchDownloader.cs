/*
 * Batch download view model. Start begins a download and Cancel stops it. Progressed reports an
 * integer and Completed the final DownloadResultStatus, while the label and caption texts describe
 * the download for the view.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using ThreeSixty.Model;

public interface IBatchDownloader
{
    event EventHandler<EventArgs<int>> Progressed;
    event EventHandler<EventArgs<DownloadResultStatus>> Completed;

    // ReSharper disable UnusedMemberInSuper.Global
    string MainLabelText { get; }
    string CountLabelText { get; }

    string CaptionText { get; }

    bool ShowCountLabel { get; }

    void Start();
    void Cancel();
    // ReSharper restore UnusedMemberInSuper.Global
}
