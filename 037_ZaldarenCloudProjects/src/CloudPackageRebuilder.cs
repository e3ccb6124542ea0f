/*
 * Rebuilds a project package from a cloud manifest into a new temporary file beside the target
 * file. Each manifest part comes from the old local package when its SHA-256 matches, and
 * otherwise from the outbox or from a blob downloaded into the staging directory. BuildAsync works
 * out which hashes must be downloaded, checks free space, downloads them, writes every manifest
 * part, and then copies the non-media parts from either the old package or the structure bundle
 * blob. If any step inside the build fails, the temporary file is deleted; the staging directory
 * is removed whether the build succeeds or fails.
 */
using Zaldaren.IO;
using Zaldaren.Progress;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Api.CloudManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Hashing;
using System.IO.Packaging;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.CloudProjects
{
    /// <summary>
    /// Rebuilds a working <c>.360</c> package from a cloud project manifest.
    ///
    /// The old local file is the preferred source for every manifest part whose SHA-256 matches a
    /// local part. A missing part is downloaded into a private staging directory, and the old
    /// package is only read, so it remains usable during the operation.
    /// </summary>
    internal static class CloudPackageRebuilder
    {
        /// <summary>
        /// Percentage of overall progress given to downloading; a download report of 50 becomes 50
        /// * 90 / 100 = 45, and the rest is covered by the final report of 100.
        /// </summary>
        private const int DownloadProgressShare = 90;
        /// <summary>
        /// Extra headroom of 64 MiB required on top of the computed byte total.
        /// </summary>
        private const long FreeSpaceMarginBytes = 64L * 1024L * 1024L;

        /// <summary>
        /// A null LocalIdentity disables all reuse of the old file, so every part must come from
        /// the outbox or a download.
        /// </summary>
        public sealed record Request(
            string ProjectId,
            CloudProjectManifest Manifest,
            string FilePath,
            CloudProjectBaseline? LocalIdentity);

        /// <summary>
        /// Blob lookups check Outbox first and fall back to DownloadDirectory, which is deleted
        /// when the build ends.
        /// </summary>
        public sealed record BlobSources(
            ProjectOutbox Outbox,
            string DownloadDirectory,
            ICloudManager CloudManager,
            TimeSpan StallTimeout);

        /// <summary>
        /// LocalPartCount counts manifest entries, so two entries with the same local hash count
        /// twice; DownloadedBlobCount counts distinct hashes.
        /// </summary>
        public sealed record Result(
            string TempFilePath,
            string StructureCanonicalHash,
            int LocalPartCount,
            int DownloadedBlobCount,
            long BytesDownloaded);

        /// <summary>
        /// Creates the replacement file at <see cref="Result.TempFilePath"/>. The old project file
        /// is never modified; the caller swaps the temporary file in after closing its editor.
        /// </summary>
        public static async Task<Result> BuildAsync(
            Request request,
            BlobSources sources,
            IProgress<int>? progress,
            CancellationToken cancellationToken)
        {
            var (projectId, manifest, filePath, localIdentity) = request;
            var (outbox, downloadDirectory, cloudManager, stallTimeout) = sources;

            // Checked before any file or directory is touched, so a bad manifest leaves nothing on
            // disk; the ProjectId is attached to the exception data.
            if (manifest.StructureBundle is null)
            {
                throw new InvalidDataException("A cloud project manifest has no structure bundle.")
                {
                    Data =
                    {
                        ["ProjectId"] = projectId
                    }
                };
            }

            // The GUID in "N" format makes the name unique per call and keeps the temp file in the
            // target's directory.
            var tempPath = filePath + ".rebuild-" + Guid.NewGuid().ToString("N") + ".tmp";
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)) ?? string.Empty);

            // Maps a content hash to one local part name; TryAdd keeps the first name when several
            // local parts share a hash.
            var localPartNamesByHash = new Dictionary<string, string>(StringComparer.Ordinal);
            if (localIdentity is not null && File.Exists(filePath))
            {
                foreach (var localPart in localIdentity.Manifest.Parts)
                {
                    localPartNamesByHash.TryAdd(localPart.Sha256, localPart.PartName);
                }
            }

            // The old file's structure is reused only if the bundle hashes match and the stored
            // canonical hash is present, because that hash is returned instead of being
            // recomputed.
            var isBundleLocal = localIdentity is not null &&
                                File.Exists(filePath) &&
                                manifest.StructureBundle is not null &&
                                localIdentity.Manifest.StructureBundle?.Sha256 == manifest.StructureBundle.Sha256 &&
                                !string.IsNullOrEmpty(localIdentity.StructureCanonicalHash);

            // Keyed by hash, so a blob used by several parts is downloaded and counted once; parts
            // found locally or in the outbox are skipped.
            var downloads = new Dictionary<string, long>(StringComparer.Ordinal);
            foreach (var part in manifest.Parts.Where(part => !localPartNamesByHash.ContainsKey(part.Sha256) && !outbox.Contains(part.Sha256)))
            {
                downloads.TryAdd(part.Sha256, part.Length);
            }

            if (manifest.StructureBundle is not null && !isBundleLocal && !outbox.Contains(manifest.StructureBundle.Sha256))
            {
                downloads.TryAdd(manifest.StructureBundle.Sha256, manifest.StructureBundle.Length);
            }

            try
            {
                // Runs before downloading so a full disk fails early rather than part way through
                // a transfer.
                EnsureEnoughFreeSpace(filePath, manifest, downloads.Values.Sum());

                var downloadProgress = progress is null
                    ? null
                    : new DelegateProgress<int>(percent =>
                        progress.Report(percent * DownloadProgressShare / 100));

                await CloudBlobDownloader.DownloadAsync(
                        new CloudBlobDownloader.Source(projectId, downloadDirectory, cloudManager, stallTimeout),
                        downloads,
                        downloadProgress,
                        cancellationToken)
                    .ConfigureAwait(false);

                string structureCanonicalHash;
                // The old package is opened only when something will be read from it; every later
                // use of localPackage! depends on this, since a local hash hit implies a non-empty
                // map.
                using (var localPackage = localPartNamesByHash.Count > 0 || isBundleLocal
                           ? OpenForReading(filePath)
                           : null)
                {
                    // CreateNew makes the call fail instead of overwriting if the temp path
                    // already exists.
                    using var package = System.IO.Packaging.Package.Open(tempPath, FileMode.CreateNew, FileAccess.ReadWrite);

                    foreach (var part in manifest.Parts)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        var destinationPart = package.CreatePart(
                            new Uri(part.PartName, UriKind.Relative),
                            part.ContentType,
                            ParseCompressionOption(part.CompressionOption));

                        using var destinationStream = destinationPart.GetStream(FileMode.Create, FileAccess.Write);

                        // A local copy wins over an outbox copy of the same hash, and it is
                        // verified while it is copied.
                        if (localPartNamesByHash.TryGetValue(part.Sha256, out var localPartName))
                        {
                            await CopyVerifiedLocalPartAsync(
                                    localPackage!.Package,
                                    localPartName,
                                    part,
                                    destinationStream,
                                    cancellationToken)
                                .ConfigureAwait(false);
                        }
                        else
                        {
                            // Both outbox and downloaded blobs are read by hash, so two parts with
                            // one hash read the same file.
                            using var blobStream = new FileStream(
                                GetBlobPath(sources, part.Sha256),
                                FileMode.Open,
                                FileAccess.Read,
                                FileShare.Read);

                            await blobStream.CopyToAsync(destinationStream, cancellationToken).ConfigureAwait(false);
                        }
                    }

                    // Media parts are already written from the manifest; only the remaining
                    // structural parts are copied here.
                    if (isBundleLocal)
                    {
                        CopyNonMediaParts(localPackage!.Package, package, cancellationToken);
                        structureCanonicalHash = localIdentity!.StructureCanonicalHash!;
                    }
                    else
                    {
                        // The structure bundle blob is itself a package; its canonical hash is
                        // computed from its parts.
                        using var bundlePackage = OpenForReading(GetBlobPath(sources, manifest.StructureBundle!.Sha256));
                        CopyNonMediaParts(bundlePackage.Package, package, cancellationToken);
                        structureCanonicalHash =
                            StructureBundleCanonicalHash.Compute(bundlePackage.Package.GetParts(), cancellationToken);
                    }
                }

                // Reported after the new package has been disposed, so 100 means the temp file is
                // complete on disk.
                progress?.Report(100);
                return new Result(
                    tempPath,
                    structureCanonicalHash,
                    manifest.Parts.Count(part => localPartNamesByHash.ContainsKey(part.Sha256)),
                    downloads.Count,
                    downloads.Values.Sum());
            }
            catch
            {
                // Never leave a partial replacement. The original package is unchanged.
                FileHelper.TryDelete(tempPath);
                throw;
            }
            finally
            {
                // The staged blobs are no longer needed once their bytes are in the temp file, or
                // after a failure.
                DirectoryUtils.TryDeleteDirectory(downloadDirectory);
            }
        }

        /// <summary>
        /// Outbox copies take precedence over downloaded ones for the same hash.
        /// </summary>
        private static string GetBlobPath(BlobSources sources, string sha256) =>
            sources.Outbox.Contains(sha256)
                ? sources.Outbox.GetBlobPath(sha256)
                : CloudBlobDownloader.GetBlobPath(sources.DownloadDirectory, sha256);

        /// <summary>
        /// Keeps the underlying stream alongside the package so both are released together, the
        /// package first.
        /// </summary>
        private sealed class ReadOnlyPackage : IDisposable
        {
            private readonly Stream stream;

            public System.IO.Packaging.Package Package { get; }

            public ReadOnlyPackage(System.IO.Packaging.Package package, Stream stream)
            {
                Package = package;
                this.stream = stream;
            }

            public void Dispose()
            {
                Package.Close();
                stream.Dispose();
            }
        }

        private static ReadOnlyPackage OpenForReading(string path)
        {
            // FileShare.Delete lets the file be deleted or renamed by others while this read
            // handle is open.
            var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);
            try
            {
                // If the package cannot be parsed, the stream is disposed here because no wrapper
                // owns it yet.
                return new ReadOnlyPackage(System.IO.Packaging.Package.Open(stream, FileMode.Open, FileAccess.Read), stream);
            }
            catch
            {
                stream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Streams a local part into the replacement package while checking its length and CRC32.
        /// Any mismatch means the target file no longer describes this local project identity.
        /// </summary>
        private static async Task CopyVerifiedLocalPartAsync(
            System.IO.Packaging.Package localPackage,
            string localPartName,
            CloudProjectManifestPart part,
            Stream destinationStream,
            CancellationToken cancellationToken)
        {
            // The CRC and the length are built in the same pass as the copy, so the part is read
            // only once.
            var crc32 = new Crc32();
            long length = 0;

            using (var sourceStream = localPackage
                .GetPart(new Uri(localPartName, UriKind.Relative))
                .GetStream(FileMode.Open, FileAccess.Read))
            {
                var buffer = new byte[CopyUtilities.DefaultCopyBufferSize];
                int bytesRead;
                while ((bytesRead = await sourceStream.ReadAsync(buffer.AsMemory(), cancellationToken).ConfigureAwait(false)) > 0)
                {
                    crc32.Append(buffer.AsSpan(0, bytesRead));
                    await destinationStream.WriteAsync(buffer.AsMemory(0, bytesRead), cancellationToken).ConfigureAwait(false);
                    length += bytesRead;
                }
            }

            // Length is always checked, and the CRC only when the manifest records one; a failure
            // aborts the whole build and the temp file is deleted.
            if (length != part.Length || (part.Crc32 is { } expectedCrc32 && crc32.GetCurrentHashAsUInt32() != expectedCrc32))
            {
                throw new InvalidDataException("A part of the local project file doesn't match its recorded length and CRC.")
                {
                    Data =
                    {
                        ["PartName"] = localPartName,
                        ["ExpectedLength"] = part.Length,
                        ["ActualLength"] = length
                    }
                };
            }
        }

        private static void EnsureEnoughFreeSpace(
            string filePath,
            CloudProjectManifest manifest,
            long downloadBytes)
        {
            // When free space cannot be determined, the check is skipped rather than blocking the
            // build.
            if (FileHelper.GetDiskFreeSpaceSafe(filePath) is not { } freeBytes)
            {
                return;
            }

            // Counts the full new package plus the staged downloads, since both exist at once; for
            // a 1 GiB manifest with 200 MiB to download, about 1.26 GiB including the margin is
            // required.
            var manifestBytes = manifest.Parts.Sum(part => part.Length) + (manifest.StructureBundle?.Length ?? 0);
            var requiredBytes = manifestBytes + downloadBytes + FreeSpaceMarginBytes;

            if (freeBytes < requiredBytes)
            {
                throw new IOException("There isn't enough free disk space to open the cloud project.", unchecked((int)0x80070070))
                {
                    Data =
                    {
                        ["RequiredBytes"] = requiredBytes,
                        ["AvailableBytes"] = freeBytes
                    }
                };
            }
        }

        /// <summary>
        /// CloudPartClassifier decides which parts count as media; those are excluded to avoid
        /// duplicating parts written from the manifest.
        /// </summary>
        private static void CopyNonMediaParts(System.IO.Packaging.Package source, System.IO.Packaging.Package destination, CancellationToken cancellationToken)
        {
            foreach (var part in source.GetParts().Where(part => !CloudPartClassifier.IsMediaPart(part)))
            {
                CloudPackageParts.CopyTo(part, destination, cancellationToken);
            }
        }

        /// <summary>
        /// Case-insensitive; unknown names and numeric strings outside the enum's defined values,
        /// such as "42", fall back to Normal.
        /// </summary>
        private static CompressionOption ParseCompressionOption(string compressionOption) =>
            Enum.TryParse<CompressionOption>(compressionOption, ignoreCase: true, out var result) &&
            Enum.IsDefined(result)
                ? result
                : CompressionOption.Normal;
    }
}
