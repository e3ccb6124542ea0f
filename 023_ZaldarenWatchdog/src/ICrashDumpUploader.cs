/*
 * Declares an asynchronous, cancellable contract for uploading one crash dump request.
 */
namespace Zaldaren.Watchdog
{

  internal interface ICrashDumpUploader
  {
    Task<CrashDumpUploadResult> UploadAsync(
      CrashDumpUploadRequest request,
      CancellationToken cancellationToken);
  }
}
