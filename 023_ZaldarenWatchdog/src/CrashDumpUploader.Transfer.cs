/*
 * Validates the outgoing metadata and the admission response. Field values are checked against
 * length bounds and anchored regexes. The response JSON is turned into a dump id, a destination
 * URI and form fields only when every structural and consistency rule holds.
 */
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Zaldaren.Watchdog;

internal sealed partial class CrashDumpUploader
{
	/// <summary>
	/// Channel must already be lowercase, one of seven names. Signature may be up to 256
	/// characters, installation id up to 128 and version up to 32.
	/// </summary>
	private static bool IsValidMetadata(CrashDumpUploadRequest request, string? channel)
		=> request.Signature is { Length: > 0 and <= 256 }
		&& request.Context.InstallationId is { Length: > 0 and <= 128 } installationId
		&& InstallationIdPattern().IsMatch(installationId)
		&& request.Version is { Length: > 0 and <= 32 } version
		&& VersionPattern().IsMatch(version)
		&& channel is "local" or "canary" or "stable" or "dev" or "beta" or "perpetual" or "enterprise";

	/// <summary>
	/// Requires a hyphenated GUID dumpId, a future expiresAt and an absolute url that is an allowed
	/// destination. Fields must be string values with valid names, and there may be at most 64. A
	/// field named "file" is refused because that part name carries the payload, and
	/// case-insensitive duplicates fail TryAdd.
	/// </summary>
	private static bool TryReadUpload(JsonElement root, string checksum, bool useStage, out string? dumpId, out Uri? uploadUri,
		out Dictionary<string, string> fields)
	{
		dumpId = null;
		uploadUri = null;
		fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty("dumpId", out var id) || id.ValueKind != JsonValueKind.String
			|| !Guid.TryParseExact(id.GetString(), "D", out _)
			|| !root.TryGetProperty("expiresAt", out var expires) || expires.ValueKind != JsonValueKind.String
			|| !expires.TryGetDateTimeOffset(out var expiresAt) || expiresAt <= DateTimeOffset.UtcNow
			|| !root.TryGetProperty("upload", out var upload) || upload.ValueKind != JsonValueKind.Object
			|| !upload.TryGetProperty("url", out var url) || url.ValueKind != JsonValueKind.String
			|| !Uri.TryCreate(url.GetString(), UriKind.Absolute, out uploadUri)
			|| !CrashDumpApiKeyProvider.IsUploadDestination(uploadUri, useStage)
			|| !upload.TryGetProperty("fields", out var form) || form.ValueKind != JsonValueKind.Object)
		{
			return false;
		}
		foreach (var field in form.EnumerateObject())
		{
			if (fields.Count >= MaximumFields || field.Name.Equals("file", StringComparison.OrdinalIgnoreCase)
				|| !FieldNamePattern().IsMatch(field.Name) || field.Value.ValueKind != JsonValueKind.String
				|| !fields.TryAdd(field.Name, field.Value.GetString()!))
			{
				return false;
			}
		}
		dumpId = id.GetString();
		// The checksum field must equal the local hash. The key must lie under dumps/ and end with
		// this dumpId. Non-empty tagging and Policy fields are also required.
		return fields.GetValueOrDefault("x-amz-checksum-sha256") == checksum
			&& fields.TryGetValue("key", out var key)
			&& key.StartsWith("dumps/", StringComparison.Ordinal)
			&& key.EndsWith($"/{dumpId}.dmp.gz", StringComparison.Ordinal)
			&& !string.IsNullOrEmpty(fields.GetValueOrDefault("tagging")) && !string.IsNullOrEmpty(fields.GetValueOrDefault("Policy"));
	}

	[GeneratedRegex(@"\A[0-9a-f]{8}-[0-9a-f]{4}-7[0-9a-f]{3}-[89ab][0-9a-f]{3}-[0-9a-f]{12}\z",
		RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)]
	private static partial Regex RequestIdPattern();

	[GeneratedRegex(@"\A[A-Za-z0-9 +\-=._:/@]+\z", RegexOptions.CultureInvariant)]
	private static partial Regex InstallationIdPattern();

	/// <summary>
	/// Accepts one to four dot-separated numbers of 1 to 5 digits: "12.0.3" passes, "1.2.3.4.5"
	/// fails.
	/// </summary>
	[GeneratedRegex(@"\A[0-9]{1,5}(\.[0-9]{1,5}){0,3}\z", RegexOptions.CultureInvariant)]
	private static partial Regex VersionPattern();

	[GeneratedRegex(@"\A[A-Za-z0-9_-]{1,128}\z", RegexOptions.CultureInvariant)]
	private static partial Regex FieldNamePattern();
}
