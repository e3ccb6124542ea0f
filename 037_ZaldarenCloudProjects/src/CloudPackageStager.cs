using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Api.CloudManager;
using Zaldaren.ThreeSixty.Model.CloudManager;
using Zaldaren.ThreeSixty.Model.CloudProjects;

namespace Zaldaren.CloudProjects;

/// <summary>
/// Converts a project package into the content-addressed structure a cloud save uploads: every part is
/// hashed, every part that isn't already known to the staging tree is copied into the outbox, and the
/// manifest that describes the save is built. Nothing here touches the network.
/// </summary>
/// <remarks>
/// <para>
/// Media is the bulk of a package and it almost never changes between two saves of the same project,
/// so it is taken on trust: when a media part's size and CRC match a part whose blob is already
/// confirmed by this stream's last manifest (or retained in the outbox for the previous save), its
/// recorded sha is reused without reading a byte of it. The CRC lives in the package's zip directory,
/// so the match is made against headers that are already on disk. What it's checked against is the
/// saving stream's own history, and a part that isn't what the stream is known to hold is hashed like
/// any other. A media part nothing can vouch for — a first save, or a package without a readable zip
/// directory — is hashed from its bytes as usual.
/// </para>
/// <para>
/// Non-media parts — slides, themes, strings, settings — are the opposite case: what the project IS.
/// They're always hashed (they're a fraction of the package), and the structure bundle is built from
/// them. If the canonical hash of those parts matches the one the stream already wrote, the previous
/// save's blob is reused in its place and no bundle is built.
/// </para>
/// </remarks>
public static class CloudPackageStager
{
	/// <summary>
	/// Byte granularity of progress reporting while copying and hashing parts. Fine enough that a few
	/// huge media parts still show movement, coarse enough that the UI isn't flooded.
	/// </summary>
	private const long ProgressReportIntervalBytes = 8 * 1024 * 1024;

	/// <summary>
	/// Stages a package as a save against a known baseline.
	/// </summary>
	/// <param name="packagePath">The package to stage.</param>
	/// <param name="summary">The danger-zone summary of the saved state, when known.</param>
	/// <param name="baseline">
	/// The manifest the stream's last save was built from, and the blobs it confirmed. Media parts that
	/// match one of its part records are classified as unchanged without being read — which is only
	/// correct because the caller has already decided this save really is the continuation of that
	/// stream's history.
	/// </param>
	/// <param name="previousSave">A save whose upload is still in flight or retained for retry.</param>
	/// <param name="progress">
	/// Bytes processed so far, cumulative across both phases — each counts once, so a full first save
	/// reports its package's length in total while a reused bundle or a trusted media part adds nothing.
	/// Not a percentage: the caller divides by whatever it chose for the denominator.
	/// </param>
	public static async Task<StageResult> StageAsync(
		string packagePath,
		string title,
		CloudProjectSummary summary,
		CloudProjectBaseline baseline,
		CloudProjectPendingSave previousSave,
		ProjectOutbox outbox,
		IProgress<long> progress,
		CancellationToken cancellationToken)
	{
		var confirmedHashes = CloudProjectBaseline.GetConfirmedHashes(baseline);
		var reusableParts = GetReusableParts(baseline, previousSave, confirmedHashes, outbox);
		var warnings = new List<string>();
		var statistics = new Statistics();

		// FileShare.Delete lets the caller delete the package while it's still open; this handle
		// keeps the content.
		using var packageStream = new FileStream(packagePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);

		// The zip directory tells us each part's CRC without reading the part's bytes; it has to be
		// read before the package is opened, because the Package API never exposes a part's CRC.
		var zipMetadata = CloudZipMetadataReader.TryReadEntryMetadata(packageStream);
		// Reading the zip directory moves the stream; Package.Open has to start from offset 0, so
		// the position is rewound first.
		packageStream.Position = 0;

		using var package = System.IO.Packaging.Package.Open(packageStream, FileMode.Open, FileAccess.Read);
		var parts = package.GetParts().ToList();
		var mediaParts = parts.Where(CloudPartClassifier.IsMediaPart).ToList();
		var nonMediaParts = parts.Except(mediaParts).ToList();

		var manifest = new CloudProjectManifest
		{
			FormatVersion = 1,
			Title = CloudProjectTitle.Clamp(title ?? previousSave?.Manifest.Title ?? baseline?.Manifest.Title ?? string.Empty),
			Summary = summary ?? previousSave?.Manifest.Summary ?? baseline?.Manifest.Summary,
			Parts = [],
			StructureBundle = null,
		};

		// Media first: most of the bytes, and most often unchanged. The progress reported is
		// cumulative across both phases.
		foreach (var part in mediaParts)
		{
			cancellationToken.ThrowIfCancellationRequested();

			var partName = part.Uri.ToString();
			// Zip entry names carry no leading slash, unlike the OPC part URI, so the slash is
			// trimmed before the lookup.
			var hasZipMetadata = zipMetadata.TryGetValue(partName.TrimStart('/'), out var zipMetadataForPart);

			// The zip directory was read but this part isn't in it — say why the fast path is off
			// rather than silently hashing it.
			if (!hasZipMetadata && zipMetadata.Count > 0 && warnings.Count == 0)
			{
				warnings.Add("A media part has no matching zip entry, so it can't use the fast path");
			}

			CloudProjectManifestPart manifestPart;
			// The key is (stored length, zip CRC-32), so reuse needs both this part's zip entry
			// and a trusted record with the same pair. When either is missing the part is copied
			// and hashed like a new one.
			if (hasZipMetadata && reusableParts.TryGetValue((zipMetadataForPart.Size, zipMetadataForPart.Crc32), out var reusable))
			{
				// Same length and same stored CRC as a part the baseline's save recorded, of which this
				// stream's manifest confirmed the blob (or the outbox holds a retained one): it's that
				// part. The recorded sha describes these bytes, and the blob is there.
				manifestPart = CreateManifestPart(part, reusable.Sha256.ToLowerInvariant(), reusable.Length, zipMetadataForPart.Crc32);
				statistics.ReusedPartCount++;
				statistics.ReusedBytes += reusable.Length;
			}
			else
			{
				var (sha256, length) = await CopyToOutboxAsync(part, outbox, confirmedHashes, statistics, progress, cancellationToken).ConfigureAwait(false);
				manifestPart = CreateManifestPart(part, sha256, length, hasZipMetadata ? zipMetadataForPart.Crc32 : null);
				statistics.HashedPartCount++;
				statistics.HashedBytes += length;
			}

			manifest.Parts.Add(manifestPart);
			// A reused part adds its recorded length here without being read, so it moves the
			// gauge in one jump.
			statistics.ProcessedBytes += manifestPart.Length;
			progress?.Report(statistics.ProcessedBytes);
		}

		// Then the structure. Its canonical hash is computed first, from the source parts, because
		// that alone is what decides whether the bundle already exists; only when it doesn't is the
		// bundle actually written and hashed.
		var structureProgress = new ProgressCounter(statistics, progress);
		// Hashing the source parts feeds structureProgress too, so the non-media bytes are counted
		// once here. If the bundle is then built, copying and hashing it adds to the same total.
		var structureCanonicalHash = StructureBundleCanonicalHash.Compute(nonMediaParts, structureProgress.Add, cancellationToken);
		var reusableBundle = FindReusableBundle(structureCanonicalHash, baseline, previousSave, confirmedHashes, outbox);

		// The bundle is only built when no written bundle matches the canonical hash, so a reused
		// bundle creates no outbox bytes.
		manifest = manifest with { StructureBundle = reusableBundle ?? BuildStructureBundle(nonMediaParts, outbox, statistics, structureProgress, cancellationToken) };
		structureProgress.Report();

		// Blobs the cloud hasn't confirmed need keeping: a reused media part can be one whose blob the
		// outbox still holds, and nothing else vouches for a part the outbox doesn't hold.
		var unconfirmedBlobs = manifest.Parts
			.Select(manifestPart => manifestPart.Sha256)
			.Append(manifest.StructureBundle.Sha256)
			.Distinct(StringComparer.OrdinalIgnoreCase)
			.Where(hash => !confirmedHashes.Contains(hash))
			.ToList();

		foreach (var hash in unconfirmedBlobs)
		{
			cancellationToken.ThrowIfCancellationRequested();
			// TryKeep can fail when the outbox has already cleaned up a blob. Staging then stops
			// rather than returning a manifest that names a blob that can't be uploaded.
			if (outbox.TryKeep(hash) == false)
			{
				throw new FileNotFoundException("A blob the stage needs was cleaned up from the outbox")
				{
					Data = { ["Sha256"] = hash }
				};
			}
		}

		cancellationToken.ThrowIfCancellationRequested();

		return new StageResult(
			manifest,
			structureCanonicalHash,
			unconfirmedBlobs,
			mediaParts.Count,
			statistics.ReusedPartCount,
			statistics.ReusedBytes,
			statistics.HashedPartCount,
			statistics.HashedBytes,
			statistics.OutboxBytesWritten,
			reusableBundle is not null,
			warnings);
	}

	/// <summary>
	/// Parts whose sha can be reused without hashing, keyed by stored length and zip CRC-32. A part
	/// qualifies only when it was either sent and confirmed by this stream's last save or is re-sent
	/// now with its outbox blob retained. The first save of a stream therefore reuses nothing — its
	/// bytes are hashed and sent.
	/// </summary>
	private static Dictionary<(long Length, long Crc32), CloudProjectManifestPart> GetReusableParts(
		CloudProjectBaseline baseline,
		CloudProjectPendingSave previousSave,
		ISet<string> confirmedHashes,
		ProjectOutbox outbox)
	{
		var reusableParts = new Dictionary<(long Length, long Crc32), CloudProjectManifestPart>();

		foreach (var part in baseline?.Manifest.Parts ?? [])
		{
			if (part.Crc32 is { } crc32 && confirmedHashes.Contains(part.Sha256))
			{
				// TryAdd keeps the first record for a (length, CRC) pair, so the baseline's
				// confirmed entry wins over a later duplicate, and the previous save only fills in
				// pairs the baseline lacks.
				reusableParts.TryAdd((part.Length, crc32), part);
			}
		}

		foreach (var part in previousSave?.Manifest.Parts ?? [])
		{
			// The previous save may not be confirmed yet, so its part only counts when the cloud
			// confirmed the blob or the outbox still holds it. Otherwise the sha would name bytes
			// nobody has.
			if (part.Crc32 is { } crc32 && (confirmedHashes.Contains(part.Sha256) || outbox.Contains(part.Sha256)))
			{
				reusableParts.TryAdd((part.Length, crc32), part);
			}
		}

		return reusableParts;
	}

	/// <summary>
	/// The structure bundle can only be reused when its canonical hash — computed from the source parts
	/// by <see cref="StructureBundleCanonicalHash"/> — matches one this stream has already written: the
	/// baseline's bundle, whose write was confirmed by the cloud, or the previous save's bundle still
	/// retained in the outbox. A canonical-hash match means the bundle that would be built describes
	/// exactly these source parts, so the finished blob is the previous one by construction — which is
	/// why this comparison, not a comparison of the produced bundle, decides reuse.
	/// </summary>
	private static CloudProjectStructureBundle FindReusableBundle(
		string canonicalHash,
		CloudProjectBaseline baseline,
		CloudProjectPendingSave previousSave,
		ISet<string> confirmedHashes,
		ProjectOutbox outbox)
	{
		var confirmedBundle = baseline?.Manifest.StructureBundle;
		// The canonical hashes are compared instead of the bundle bytes. A match means the bundle
		// would be built from the same source parts, so building and hashing it can be skipped.
		if (confirmedBundle is not null && baseline.StructureCanonicalHash == canonicalHash && confirmedHashes.Contains(confirmedBundle.Sha256))
		{
			return new CloudProjectStructureBundle
			{
				Sha256 = confirmedBundle.Sha256.ToLowerInvariant(),
				Length = confirmedBundle.Length,
			};
		}

		var retainedBundle = previousSave?.Manifest.StructureBundle;
		if (retainedBundle is not null && previousSave.StructureCanonicalHash == canonicalHash && (confirmedHashes.Contains(retainedBundle.Sha256) || outbox.Contains(retainedBundle.Sha256)))
		{
			return new CloudProjectStructureBundle
			{
				Sha256 = retainedBundle.Sha256.ToLowerInvariant(),
				Length = retainedBundle.Length,
			};
		}

		return null;
	}

	private static CloudProjectManifestPart CreateManifestPart(PackagePart part, string sha256, long length, long? crc32) =>
		new()
		{
			PartName = part.Uri.ToString(),
			ContentType = part.ContentType,
			CompressionOption = part.CompressionOption.ToString(),
			Sha256 = sha256,
			Length = length,
			Crc32 = crc32,
		};

	private static async Task<(string Sha256, long Length)> CopyToOutboxAsync(
		PackagePart part,
		ProjectOutbox outbox,
		ISet<string> confirmedHashes,
		Statistics statistics,
		IProgress<long> progress,
		CancellationToken cancellationToken)
	{
		var tempPath = outbox.CreateTempPath();
		try
		{
			using var hasher = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
			long length = 0;
			long nextReportAt = ProgressReportIntervalBytes;

			using (var sourceStream = part.GetStream(FileMode.Open, FileAccess.Read))
			{
				using var tempStream = new FileStream(tempPath, FileMode.CreateNew, FileAccess.Write);

				var buffer = new byte[CopyUtilities.DefaultCopyBufferSize];
				int bytesRead;
				while ((bytesRead = await sourceStream.ReadAsync(buffer, cancellationToken).ConfigureAwait(false)) > 0)
				{
					hasher.AppendData(buffer, 0, bytesRead);

					await tempStream.WriteAsync(buffer.AsMemory(0, bytesRead), cancellationToken).ConfigureAwait(false);

					length += bytesRead;
					if (length >= nextReportAt)
					{
						// This reports the running total plus this part's bytes so far.
						// ProcessedBytes itself is only advanced once the whole part is done, at
						// 139. Example: 20 MiB processed plus a part at 16 MiB reports 36 MiB.
						progress?.Report(statistics.ProcessedBytes + length);
						// The next threshold steps by a fixed 8 MiB, so a 30 MiB part reports at
						// 8, 16 and 24 MiB. The final total is reported by the caller after the
						// part is finished.
						nextReportAt += ProgressReportIntervalBytes;
					}
				}
			}

			var sha256 = Convert.ToHexStringLower(hasher.GetHashAndReset());

			// The cloud already holds a blob with this sha, so the temp copy isn't adopted. The
			// finally block deletes it.
			if (confirmedHashes.Contains(sha256))
			{
				return (sha256, length);
			}

			// Adopt reports false when the outbox takes nothing from the temp file, for example
			// when it already holds this sha. Only an adoption counts toward OutboxBytesWritten.
			if (outbox.Adopt(sha256, tempPath))
			{
				statistics.OutboxBytesWritten += length;
			}

			return (sha256, length);
		}
		finally
		{
			// This runs on every path. After a successful adopt the temp file is expected to be
			// gone already, and on cancellation or error it cleans up the partial copy.
			FileHelper.TryDelete(tempPath);
		}
	}

	private static CloudProjectStructureBundle BuildStructureBundle(
		IReadOnlyList<PackagePart> nonMediaParts,
		ProjectOutbox outbox,
		Statistics statistics,
		ProgressCounter progress,
		CancellationToken cancellationToken)
	{
		var tempPath = outbox.CreateTempPath();
		try
		{
			// The package has to be disposed, which flushes the zip, before the file is hashed.
			// Hashing it while still open would read an incomplete archive.
			using (var package = System.IO.Packaging.Package.Open(tempPath, FileMode.CreateNew, FileAccess.ReadWrite))
			{
				foreach (var part in nonMediaParts)
				{
					cancellationToken.ThrowIfCancellationRequested();
					CloudPackageParts.CopyTo(part, package, cancellationToken);
					progress.Report();
				}
			}

			cancellationToken.ThrowIfCancellationRequested();
			string sha256;
			using (var stream = File.OpenRead(tempPath))
			{
				using var hasher = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
				var buffer = new byte[CopyUtilities.DefaultCopyBufferSize];
				int bytesRead;
				while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					cancellationToken.ThrowIfCancellationRequested();
					hasher.AppendData(buffer, 0, bytesRead);
					progress.Add(bytesRead);
				}

				sha256 = Convert.ToHexStringLower(hasher.GetHashAndReset());
			}
			cancellationToken.ThrowIfCancellationRequested();
			// The bundle's length is taken from the finished file on disk, because it is a new
			// package and not the sum of the source part lengths.
			var length = new FileInfo(tempPath).Length;

			if (outbox.Adopt(sha256, tempPath))
			{
				statistics.OutboxBytesWritten += length;
			}

			return new CloudProjectStructureBundle
			{
				Sha256 = sha256,
				Length = length,
			};
		}
		finally
		{
			FileHelper.TryDelete(tempPath);
		}
	}

	/// <param name="Manifest">The manifest for the save.</param>
	/// <param name="StructureCanonicalHash">Hash of the source parts the structure bundle was built from — see <see cref="StructureBundleCanonicalHash"/>.</param>
	/// <param name="UnconfirmedBlobs">Blob shas of this save that the cloud hasn't confirmed yet, kept in the outbox.</param>
	public sealed record StageResult(
		CloudProjectManifest Manifest,
		string StructureCanonicalHash,
		IReadOnlyList<string> UnconfirmedBlobs,
		int MediaPartCount,
		int ReusedPartCount,
		long ReusedBytes,
		int HashedPartCount,
		long HashedBytes,
		long OutboxBytesWritten,
		bool IsStructureBundleReused,
		IReadOnlyList<string> Warnings);

	/// <summary>
	/// Coalesces per-part byte counts into reports at most once per
	/// <see cref="ProgressReportIntervalBytes"/> of advance, and always through the same running total
	/// as part-level progress so the two phases can't push the gauge backwards.
	/// </summary>
	private sealed class ProgressCounter
	{
		private readonly Statistics statistics;
		private readonly IProgress<long> progress;
		private long nextReportAt;

		public ProgressCounter(Statistics statistics, IProgress<long> progress)
		{
			this.statistics = statistics;
			this.progress = progress;
			// The first threshold is measured from the total already reached by the media phase.
			// Example: 100 MiB processed means the first report comes at 108 MiB.
			nextReportAt = statistics.ProcessedBytes + ProgressReportIntervalBytes;
		}

		public void Add(int bytes)
		{
			statistics.ProcessedBytes += bytes;
			if (statistics.ProcessedBytes >= nextReportAt)
			{
				Report();
			}
		}

		public void Report()
		{
			progress?.Report(statistics.ProcessedBytes);
			// The next threshold is re-based on the actual total. A large single Add that
			// overshoots still only waits a full interval before the next report.
			nextReportAt = statistics.ProcessedBytes + ProgressReportIntervalBytes;
		}
	}

	private sealed class Statistics
	{
		public long ProcessedBytes { get; set; }
		public int ReusedPartCount { get; set; }
		public long ReusedBytes { get; set; }
		public int HashedPartCount { get; set; }
		public long HashedBytes { get; set; }
		public long OutboxBytesWritten { get; set; }
	}
}
