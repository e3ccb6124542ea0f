/*
 * Signals an opt-out seen between attempts; the upload maps it to opted-out.
 */
namespace Zaldaren.Watchdog;

internal sealed partial class CrashDumpUploader
{
	private sealed class UploadOptedOutException : Exception;
}
