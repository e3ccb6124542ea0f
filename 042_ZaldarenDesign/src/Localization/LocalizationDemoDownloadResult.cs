/*
 * Reports the outcome of a demo download. The factory methods build either a Success carrying the
 * downloaded path or a Failed result with a null path, and a mutable holder keeps one result.
 */
namespace Zaldaren.Design.Localization;

public sealed class LocalizationDemoDownloadResult
{
    public enum Status
    {
        Success,
        Failed
    }

    public static LocalizationDemoDownloadResult Success(string downloadedPath)
    {
        return new LocalizationDemoDownloadResult(Status.Success, downloadedPath);
    }

    public static LocalizationDemoDownloadResult Failed()
    {
        // Failed results always have a null DownloadedPath, so check ResultStatus before reading
        // the path.
        return new LocalizationDemoDownloadResult(Status.Failed, null);
    }

    private LocalizationDemoDownloadResult(Status resultStatus, string? downloadedPath)
    {
        ResultStatus = resultStatus;
        DownloadedPath = downloadedPath;
    }

    public Status ResultStatus { get; }
    public string? DownloadedPath { get; }
}

internal sealed class LocalizationDemoDownloadResultHolder
{
    public LocalizationDemoDownloadResult? Result { get; set; }
}
