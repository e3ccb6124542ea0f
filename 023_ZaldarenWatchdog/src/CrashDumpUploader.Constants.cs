/*
 * Holds the uploader's constructor inputs and fixed limits: size caps, buffer and response sizes,
 * attempt and form-field counts, and the header that carries the API key.
 */
namespace Zaldaren.Watchdog;

internal sealed partial class CrashDumpUploader(
	Zaldaren.Configuration.IProxyProvider proxyProvider,
	IPrivacySetting privacy,
	CrashDumpUploadOptions? options = null,
	Func<HttpMessageHandler>? createHandler = null) : ICrashDumpUploader
{
	/// <summary>
	/// Applies twice: to the raw dump before compressing and again to the gzip file.
	/// </summary>
	internal const long MaximumBytes = 52428800; // 50 MiB.
	private const int BufferSize = 65536;
	private const int MaximumResponseBytes = 65536;
	private const int MaximumAttempts = 3;
	private const int MaximumFields = 64;
	private const string ApiKeyHeader = "x-crash-dumps-key";

	private readonly CrashDumpUploadOptions options = options ?? new CrashDumpUploadOptions();
}
