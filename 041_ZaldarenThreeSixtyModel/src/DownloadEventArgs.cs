/*
 * Builds event arguments around a new Download, either alone or paired with a progress percentage
 * or a result status. Each shorter overload fills in Foreground as the download type and forwards
 * to the matching full overload, which calls EventArgs.Create.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

public static class DownloadEventArgs
{
    public static EventArgs<Download> Create(string packageId) =>
        Create(packageId, AssetDownloadType.Foreground);

    public static EventArgs<Download> Create(string packageId, AssetDownloadType downloadType) =>
        EventArgs.Create(new Download(packageId, downloadType));

    /// <summary>
    /// The percent is passed through as given; nothing here checks its range.
    /// </summary>
    public static EventArgs<Download, int> Create(string packageId, int downloadPercent) =>
        Create(packageId, AssetDownloadType.Foreground, downloadPercent);

    public static EventArgs<Download, int> Create(string packageId, AssetDownloadType downloadType, int downloadPercent) =>
        EventArgs.Create(new Download(packageId, downloadType), downloadPercent);

    public static EventArgs<Download, DownloadResultStatus> Create(string packageId, DownloadResultStatus downloadResultStatus) =>
        Create(packageId, AssetDownloadType.Foreground, downloadResultStatus);

    public static EventArgs<Download, DownloadResultStatus> Create(string packageId, AssetDownloadType downloadType, DownloadResultStatus downloadResultStatus) =>
        EventArgs.Create(new Download(packageId, downloadType), downloadResultStatus);
}
