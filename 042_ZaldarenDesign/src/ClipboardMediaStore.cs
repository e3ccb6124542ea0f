/*
 * Copies clipboard media data parts into files under a per-operation directory, hashing each file
 * with XxHash32 as it is written, and later reopens such a file only if its path lies below the
 * store root and its bytes still hash to the expected value. AddToStore and ReadFromStore block on
 * JoinableTaskFactory.Run around the async versions, which switch to the thread pool before
 * touching the file system. Parts are grouped by hash and part type, and a byte-by-byte comparison
 * decides whether a newly written file duplicates an earlier one; if it does, the new file is
 * deleted and its reference joins the earlier part. The current operation, the id of the last
 * operation replaced while still running, and the pending cleanup's token source are shared state
 * guarded by _syncLock. Each new operation swaps them in under the lock and cancels the old
 * sources outside it, and when the current operation finishes it starts a background pass that
 * deletes old operation directories.
 */
using System.Buffers;
using System.Collections.Concurrent;
using System.IO.Hashing;
using Zaldaren.Configuration;
using Zaldaren.Package;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design;

/// <summary>
/// Stages media data parts for the clipboard as files inside a per-operation directory below the
/// local application data folder, and reads them back after checking their content hash.
/// Byte-identical parts of the same media type share a single staged file; every reference to
/// such a part is recorded on the returned <see cref="ClipboardMediaPart"/>.
/// </summary>
internal sealed class ClipboardMediaStore : IClipboardMediaStore, IDisposable
{
    /// <summary>
    /// Size of each pooled buffer used for copying, hashing and comparing; Rent may return a larger
    /// array, and the reads that pass the whole rented array can fill more than this many bytes per
    /// call.
    /// </summary>
    private const int RentedBufferSize = 81920;

    /// <summary>One clipboard copy operation and its cancellation state.</summary>
    private sealed class OperationContext
    {
        /// <summary>
        /// Formatted with "N" to name the operation's directory, the same form the cleanup pass
        /// compares directory names against.
        /// </summary>
        public Guid OperationId { get; init; }
        /// <summary>
        /// Set to null once the operation completes while still current, so a later call has
        /// nothing left to cancel for it.
        /// </summary>
        public CancellationTokenSource? Cts { get; set; }
        /// <summary>
        /// Set only under _syncLock; AddToStoreAsync reads it on the replaced operation to decide
        /// whether that operation counts as cancelled.
        /// </summary>
        public bool Completed { get; set; }
    }

    /// <summary>
    /// Absolute path of "ClipboardMedia" below the product's local application data folder; every
    /// operation directory is a direct child of it.
    /// </summary>
    private readonly string _rootDirectory;

    private readonly Lock _syncLock = new();
    /// <summary>
    /// Replaced at the start of each AddToStoreAsync call and only ever assigned a non-null
    /// context, so cleanup's null checks return early only before the first operation has started.
    /// </summary>
    private OperationContext? _currentOperation;
    /// <summary>
    /// Holds the replaced operation's id only if it had not completed, otherwise null; the cleanup
    /// pass keeps that operation's directory.
    /// </summary>
    private Guid? _recentlyCancelledOperationId;
    /// <summary>
    /// Source for the background cleanup started by the latest operation that completed while
    /// current; taken out and cancelled when a new operation starts.
    /// </summary>
    private CancellationTokenSource? _cleanupCts;
    private readonly Microsoft.VisualStudio.Threading.JoinableTaskFactory _jtf;
    private readonly Doubles.IO.IFileSystem _fileSystem;
    private readonly IO.IFileSystemCleaner _fileSystemCleaner;
    /// <summary>
    /// A zero or negative value turns off the age check in the cleanup pass.
    /// </summary>
    private readonly TimeSpan _recentDirectoryGracePeriod;

    public ClipboardMediaStore(Microsoft.VisualStudio.Threading.JoinableTaskFactory jtf, Doubles.IO.IFileSystem fileSystem, IO.IFileSystemCleaner fileSystemCleaner, Windows.Forms.Configuration.IFileEnvironmentSettings fileEnvironmentSettings, TimeSpan? recentDirectoryGracePeriod = null)
    {
        _jtf = jtf;
        _fileSystem = fileSystem;
        _fileSystemCleaner = fileSystemCleaner;
        _recentDirectoryGracePeriod = recentDirectoryGracePeriod ?? TimeSpan.FromMinutes(10);
        // GetFullPath normalises the root so the prefix check in ReadFromStoreAsync compares it
        // with an equally normalised file path.
        _rootDirectory = Path.GetFullPath(Path.Combine(fileEnvironmentSettings.VersionIndependentProductLocalApplicationData, "ClipboardMedia"));
    }

    public void Dispose()
    {
        // Sources are disposed without being cancelled; a completed operation's Cts is already
        // null.
        _currentOperation?.Cts?.Dispose();
        _cleanupCts?.Dispose();
        _cleanupCts = null;
    }

    /// <summary>
    /// Stages <paramref name="mediaDataParts"/> for the copy operation <paramref name="operationId"/>
    /// and returns one <see cref="ClipboardMediaPart"/> per distinct staged file.
    ///
    /// Starting a new operation cancels the previous one if it is still running, as well as any
    /// pending cleanup. When the operation completes and is still the current one, a
    /// fire-and-forget cleanup removes stale clipboard media operation directories.
    /// </summary>
    public IReadOnlyList<ClipboardMediaPart> AddToStore(
        Guid operationId,
        IReadOnlyDictionary<string, IMediaDataPart> mediaDataParts)
    {
        // No caller token is passed here, so only a newer AddToStore call can cancel this
        // operation.
        return _jtf.Run(async () => await AddToStoreAsync(operationId, mediaDataParts).ConfigureAwait(false));
    }

    internal async Task<IReadOnlyList<ClipboardMediaPart>> AddToStoreAsync(
        Guid operationId,
        IReadOnlyDictionary<string, IMediaDataPart> mediaDataParts,
        CancellationToken cancellationToken = default)
    {
        // Returns before any shared state is touched, so a null dictionary does not cancel the
        // running operation or the pending cleanup.
        if (mediaDataParts is null)
            return Array.Empty<ClipboardMediaPart>();

        // Linking lets either the caller's token or a later AddToStoreAsync call, which cancels
        // this source, stop staging.
        var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        var operation = new OperationContext { OperationId = operationId, Cts = linkedCts };

        OperationContext? previousOperation;
        CancellationTokenSource? previousCleanupCts;
        // Swapping under the lock gives a concurrent call and the cleanup pass a consistent
        // current operation and cancelled id; the previous sources are cancelled only after the
        // lock is released.
        lock (_syncLock)
        {
            previousOperation = _currentOperation;
            previousCleanupCts = _cleanupCts;
            // Example: if operation A is still staging when B starts, A's id is kept so cleanup
            // skips A's directory; if A had completed, null is stored and A's directory may be
            // deleted once older than the grace period.
            _recentlyCancelledOperationId = previousOperation is { Completed: false } ? previousOperation.OperationId : null;
            _currentOperation = operation;
            _cleanupCts = null;
        }

        // A completed previous operation has a null Cts, so only one that is still running gets
        // cancelled.
        CancelAndDispose(previousOperation?.Cts);
        CancelAndDispose(previousCleanupCts);

        try
        {
            // Cancellation from either token surfaces as OperationCanceledException out of this
            // method; the finally still disposes linkedCts.
            var parts = await StoreAsync(operationId, mediaDataParts, linkedCts.Token).ConfigureAwait(false);
            var newCleanupCts = new CancellationTokenSource();
            var markedCompleted = false;
            lock (_syncLock)
            {
                // Only an operation that is still current marks itself completed and starts
                // cleanup; if a newer call replaced it in the meantime, its parts are still
                // returned but no cleanup begins.
                if (ReferenceEquals(_currentOperation, operation))
                {
                    operation.Completed = true;
                    // Clearing Cts keeps a later call from cancelling the source that the finally
                    // below disposes.
                    operation.Cts = null;
                    _cleanupCts = newCleanupCts;
                    markedCompleted = true;
                }
            }

            if (markedCompleted)
            {
                // Not awaited; the next AddToStoreAsync call stops this pass by cancelling
                // newCleanupCts through _cleanupCts.
                CleanupStaleDirectoriesAsync(newCleanupCts.Token).Forget();
            }
            else
            {
                newCleanupCts.Dispose();
            }

            return parts;
        }
        finally
        {
            // Disposed on every exit path; if this happens before a newer call reaches
            // CancelAndDispose for it, that method catches the ObjectDisposedException.
            linkedCts.Dispose();
        }
    }

    public Stream? ReadFromStore(string filePath, uint expectedHash)
    {
        // Blocks on the async read; no token is passed, so the read cannot be cancelled from here.
        return _jtf.Run(async () => await ReadFromStoreAsync(filePath, expectedHash).ConfigureAwait(false));
    }

    /// <summary>
    /// Opens a staged clipboard media file produced earlier by <see cref="AddToStore"/> as a
    /// read-only stream positioned at its start.
    ///
    /// Returns <c>null</c> when the path lies outside the clipboard media root directory, when the
    /// file no longer exists, when its content does not match <paramref name="expectedHash"/>, or
    /// when reading fails; these cases (except a missing file) are reported silently. The caller is
    /// responsible for disposing returned non-null streams.
    /// </summary>
    internal async Task<Stream?> ReadFromStoreAsync(
        string filePath,
        uint expectedHash,
        CancellationToken cancellationToken = default)
    {
        // Normalising resolves ".." segments, so a path such as root\..\other\x.bin becomes a path
        // outside the root and fails the prefix check.
        var fullFilePath = Path.GetFullPath(filePath);
        // Appending the separator stops a sibling folder whose name merely begins with
        // "ClipboardMedia" from passing as a prefix match; case is ignored.
        if (!fullFilePath.StartsWith(_rootDirectory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
        {
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new InvalidOperationException("Clipboard media file path is outside the expected directory")
            {
                Data = { { "FilePath", filePath }, { "RootDirectory", _rootDirectory } }
            }).Forget();
            return null;
        }

        await TaskScheduler.Default;

        cancellationToken.ThrowIfCancellationRequested();

        // A missing file returns null without a report, unlike the other failure cases.
        if (!_fileSystem.FileExists(fullFilePath))
            return null;

        var stream = _fileSystem.FileOpen(fullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        try
        {
            var actualHashFunction = new XxHash32();
            var rentedBuffer = ArrayPool<byte>.Shared.Rent(RentedBufferSize);
            try
            {
                while (true)
                {
                    // Reads into the whole rented array and hashes only the bytes actually read.
                    var bytesRead = await stream.ReadAsync(rentedBuffer, cancellationToken).ConfigureAwait(false);
                    if (bytesRead == 0)
                        break;
                    actualHashFunction.Append(rentedBuffer.AsSpan(0, bytesRead));
                }
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(rentedBuffer);
            }

            // The hash covers the whole file, computed the same way as while staging, so a file
            // whose bytes changed after staging is rejected.
            if (actualHashFunction.GetCurrentHashAsUInt32() != expectedHash)
            {
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new InvalidOperationException("Clipboard media file content hash mismatch")
                {
                    Data = { { "FilePath", filePath } }
                }).Forget();
                await stream.DisposeAsync().ConfigureAwait(false);
                return null;
            }

            // Rewinds after hashing so the caller reads from the start; the open stream passes to
            // the caller.
            stream.Position = 0;
            return stream;
        }
        catch (OperationCanceledException)
        {
            // Cancellation disposes the stream and is rethrown rather than reported.
            await stream.DisposeAsync().ConfigureAwait(false);
            throw;
        }
        catch (Exception ex)
        {
            // Any other failure disposes the stream, is reported silently and yields null.
            await stream.DisposeAsync().ConfigureAwait(false);
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new InvalidOperationException("Failed to read clipboard media file", ex)
            {
                Data = { { "FilePath", filePath } }
            }).Forget();
            return null;
        }
    }

    /// <summary>
    /// Writes each data part to its own uniquely named file in the operation directory and returns
    /// the canonical parts in first-seen order. Failure to create the directory returns an empty
    /// list; a part that is not an IExtendedMediaDataPart or fails to write is reported and
    /// skipped, while cancellation aborts the whole call and leaves files already written for a
    /// later cleanup.
    /// </summary>
    private async Task<List<ClipboardMediaPart>> StoreAsync(Guid operationId, IReadOnlyDictionary<string, IMediaDataPart> mediaDataParts, CancellationToken cancellationToken)
    {
        await TaskScheduler.Default;

        cancellationToken.ThrowIfCancellationRequested();

        var parts = new List<ClipboardMediaPart>();
        var operationDirectory = Path.Combine(_rootDirectory, operationId.ToString("N"));

        try
        {
            _fileSystem.CreateDirectory(operationDirectory);
        }
        catch (Exception ex)
        {
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new InvalidOperationException("Failed to create clipboard media operation directory", ex)
            {
                Data = { { "OperationDirectory", operationDirectory } }
            }).Forget();
            return parts;
        }

        // The part type is part of the key, so identical bytes of different types stay separate
        // files; an equal hash alone is not taken as equality, so each list holds candidates to
        // compare byte by byte.
        var referencesByFileContentHash = new Dictionary<(uint FileContentHash, MediaDataPartType PartType), List<ClipboardMediaPart>>();

        foreach (var (reference, dataPart) in mediaDataParts)
        {
            cancellationToken.ThrowIfCancellationRequested();

            if (dataPart is not Document.IExtendedMediaDataPart extendedMediaDataPart)
            {
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new InvalidOperationException("Unexpected data part implementation")
                {
                    Data = { { "DataPartType", dataPart.GetType() } }
                }).Forget();
                continue;
            }

            // A fresh Guid per file keeps the CreateNew open in WriteMediaDataPartToFileAsync from
            // meeting an existing file, even when two parts are identical.
            var fileName = $"{Guid.NewGuid():N}_{extendedMediaDataPart.MediaDataPartType}.bin";
            var filePath = Path.Combine(operationDirectory, fileName);
            uint fileContentHash;
            try
            {
                fileContentHash = await WriteMediaDataPartToFileAsync(extendedMediaDataPart, filePath, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(new InvalidOperationException("Failed to stage clipboard media data part", ex)
                {
                    Data = { { "DataPartType", extendedMediaDataPart.MediaDataPartType }, { "Reference", reference } }
                }).Forget();
                continue;
            }

            var referenceKey = (fileContentHash, extendedMediaDataPart.MediaDataPartType);
            if (!referencesByFileContentHash.TryGetValue(referenceKey, out var existingParts))
            {
                existingParts = new List<ClipboardMediaPart>();
                referencesByFileContentHash[referenceKey] = existingParts;
            }

            // Example: references "a" and "b" carry identical bytes of one type; "a" creates a new
            // part, then "b" is written, found equal, its file deleted, and "b" appended, so one
            // part with References "a" and "b" is returned.
            ClipboardMediaPart? existingCanonicalPart = null;
            foreach (var existingPart in existingParts)
            {
                if (await FilesEqualAsync(existingPart.FilePath, filePath, cancellationToken).ConfigureAwait(false))
                {
                    existingCanonicalPart = existingPart;
                    // A reference already present is not added a second time.
                    if (!existingCanonicalPart.References.Contains(reference))
                        existingCanonicalPart.References.Add(reference);
                    _fileSystemCleaner.TryDeleteFile(filePath);
                    break;
                }
            }

            if (existingCanonicalPart is null)
            {
                // Only new canonical parts enter the result; a duplicate changes the References
                // list of a part already in it.
                var newPart = new ClipboardMediaPart(filePath, fileContentHash, extendedMediaDataPart.MediaDataPartType, new List<string> { reference });
                existingParts.Add(newPart);
                parts.Add(newPart);
            }
        }

        return parts;
    }

    /// <summary>
    /// Streams the part from its start into a new file and returns the XxHash32 of every byte
    /// written. A seekable source is rewound and its position restored afterwards, and the source
    /// is disposed in all cases; any failure deletes the partial file before rethrowing.
    /// </summary>
    private async Task<uint> WriteMediaDataPartToFileAsync(IMediaDataPart mediaDataPart, string filePath, CancellationToken cancellationToken)
    {
        var sourceStream = mediaDataPart.Read();
        try
        {
            long? originalPosition = null;
            if (sourceStream.CanSeek)
            {
                originalPosition = sourceStream.Position;
                // Rewinding makes the file hold the whole content no matter where the part's
                // stream was left.
                sourceStream.Position = 0;
            }

            try
            {
                // CreateNew throws if the file already exists instead of overwriting it.
                using var targetStream = _fileSystem.FileOpen(filePath, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                var hashFunction = new XxHash32();
                var rentedBuffer = ArrayPool<byte>.Shared.Rent(RentedBufferSize);
                try
                {
                    while (true)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        var bytesRead = await sourceStream.ReadAsync(rentedBuffer, cancellationToken).ConfigureAwait(false);
                        if (bytesRead == 0)
                            break;
                        await targetStream.WriteAsync(rentedBuffer, 0, bytesRead, cancellationToken).ConfigureAwait(false);
                        // The hash is fed exactly the bytes just written, so it matches what
                        // ReadFromStoreAsync will later compute over the file.
                        hashFunction.Append(rentedBuffer.AsSpan(0, bytesRead));
                    }

                    return hashFunction.GetCurrentHashAsUInt32();
                }
                finally
                {
                    ArrayPool<byte>.Shared.Return(rentedBuffer);
                }
            }
            catch
            {
                // Runs for cancellation too, so no partial file is left behind by an aborted
                // write.
                _fileSystemCleaner.TryDeleteFile(filePath);
                throw;
            }
            finally
            {
                if (originalPosition.HasValue)
                {
                    sourceStream.Position = originalPosition.Value;
                }
            }
        }
        finally
        {
            await sourceStream.DisposeAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Compares two files chunk by chunk; if either file is missing they count as unequal. The
    /// result is false as soon as two reads return different counts or different bytes, and true
    /// when both reach the end together.
    /// </summary>
    private async Task<bool> FilesEqualAsync(string leftPath, string rightPath, CancellationToken cancellationToken)
    {
        if (!_fileSystem.FileExists(leftPath) || !_fileSystem.FileExists(rightPath))
        {
            return false;
        }

        using var leftStream = _fileSystem.FileOpen(leftPath, FileMode.Open, FileAccess.Read, FileShare.Read);
        using var rightStream = _fileSystem.FileOpen(rightPath, FileMode.Open, FileAccess.Read, FileShare.Read);
        var rentedLeftBuffer = ArrayPool<byte>.Shared.Rent(RentedBufferSize);
        try
        {
            var rentedRightBuffer = ArrayPool<byte>.Shared.Rent(RentedBufferSize);
            try
            {
                while (true)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // Slicing both reads to RentedBufferSize requests the same length from each
                    // file even if Rent returned arrays of different sizes.
                    var leftRead = await leftStream.ReadAsync(rentedLeftBuffer.AsMemory(0, RentedBufferSize), cancellationToken).ConfigureAwait(false);
                    var rightRead = await rightStream.ReadAsync(rentedRightBuffer.AsMemory(0, RentedBufferSize), cancellationToken).ConfigureAwait(false);
                    if (leftRead != rightRead)
                    {
                        return false;
                    }
                    if (leftRead == 0)
                    {
                        // Both files ended at the same point after all earlier chunks matched.
                        return true;
                    }
                    if (!rentedLeftBuffer.AsSpan(0, leftRead).SequenceEqual(rentedRightBuffer.AsSpan(0, rightRead)))
                    {
                        return false;
                    }
                }
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(rentedRightBuffer);
            }
        }
        finally
        {
            ArrayPool<byte>.Shared.Return(rentedLeftBuffer);
        }
    }

    /// <summary>
    /// Deletes clipboard media operation directories on a thread-pool thread, skipping the
    /// directory of the current operation, the directory of the recently cancelled operation,
    /// and directories created within the recent-directory grace period. The current and
    /// recently cancelled operation ids are re-read under <see cref="_syncLock"/> for every
    /// candidate directory. Cancellation and file-system errors end the pass silently.
    /// </summary>
    private async Task CleanupStaleDirectoriesAsync(CancellationToken cancellationToken)
    {
        await TaskScheduler.Default;

        try
        {
            if (!_fileSystem.DirectoryExists(_rootDirectory))
                return;

            // Nothing is deleted before the first operation has started.
            lock (_syncLock)
            {
                if (_currentOperation is null)
                    return;
            }

            // One timestamp for the whole pass, so every directory's age is measured against the
            // same moment.
            var now = DateTime.UtcNow;

            foreach (var directory in _fileSystem.DirectoryGetDirectories(_rootDirectory, "*", SearchOption.TopDirectoryOnly))
            {
                cancellationToken.ThrowIfCancellationRequested();

                string activeOperationDirectoryName;
                string? recentlyCancelledOperationDirectoryName;
                // Re-reading inside the loop picks up an operation started mid-pass, so its
                // freshly created directory is kept even without the age check.
                lock (_syncLock)
                {
                    if (_currentOperation is null)
                        return;
                    activeOperationDirectoryName = _currentOperation.OperationId.ToString("N");
                    recentlyCancelledOperationDirectoryName = _recentlyCancelledOperationId?.ToString("N");
                }

                var directoryName = Path.GetFileName(directory);

                if (string.Equals(directoryName, activeOperationDirectoryName, StringComparison.OrdinalIgnoreCase))
                    continue;

                // Skip directories created recently enough that they might still be in use.
                var creationTimeUtc = TryGetDirectoryCreationTimeUtc(directory);
                // Example: with the 10-minute default, a directory created 3 minutes ago is kept
                // and one created 15 minutes ago is deleted; a directory whose creation time could
                // not be read gets no protection from this check.
                if (_recentDirectoryGracePeriod > TimeSpan.Zero && creationTimeUtc is { } creationTime && now - creationTime < _recentDirectoryGracePeriod)
                    continue;

                if (recentlyCancelledOperationDirectoryName is not null && string.Equals(directoryName, recentlyCancelledOperationDirectoryName, StringComparison.OrdinalIgnoreCase))
                    continue;

                cancellationToken.ThrowIfCancellationRequested();
                _fileSystemCleaner.TryDeleteDirectory(directory);
            }
        }
        catch (OperationCanceledException)
        {
            // Cleanup was cancelled by a newer operation; that merely abandons this particular pass.
        }
        catch (Exception)
        {
            // File-system hiccups while conducting cleanup will be handled by a later pass.
        }
    }

    /// <summary>
    /// Reads the time through System.IO.Directory rather than _fileSystem; any exception yields
    /// null.
    /// </summary>
    private static DateTime? TryGetDirectoryCreationTimeUtc(string path)
    {
        try
        {
            return Directory.GetCreationTimeUtc(path);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Cancels and then disposes a source; null is ignored, and an already disposed source ends in
    /// the ObjectDisposedException catch.
    /// </summary>
    private static void CancelAndDispose(CancellationTokenSource? cts)
    {
        if (cts is null)
            return;
        try
        {
            using (cts) // disposes even if Cancel() throws
            {
                cts.Cancel();
            }
        }
        catch (ObjectDisposedException)
        {
            // Already disposed by the operation's owner; nothing left to cancel.
        }
    }
}
