using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
namespace Zaldaren.CloudProjects;

/// <summary>
/// A per-project <b>outbox</b>: a directory where packed content is staged as blobs.
///
/// <para>Blobs are named by their SHA-256 and are <b>never</b> modified in place, so
/// a blob left behind by an earlier push can be reused instead of rebuilt.</para>
/// </summary>
public sealed class ProjectOutbox(string directory)
{
    /// <summary>
    /// The directory blobs live in (created on demand).
    /// </summary>
    public string Directory { get; } = directory;

    /// <summary>
    /// The blob PATH for a content hash.
    /// </summary>
    public string GetBlobPath(string sha256)
    {
        // Rejects null, wrong length or non-hex input, so a caller can't build a path outside the
        // blob naming scheme. Both cases are accepted.
        if (sha256 is null || sha256.Length != Sha256HexLength || !sha256.All(char.IsAsciiHexDigit))
        {
            // The offending value is carried on Data rather than in the message.
            throw new ArgumentException("A blob's name must be its SHA-256 hash.", nameof(sha256))
            {
                Data = { ["Sha256"] = sha256 },
            };
        }

        // e.g. a 64-character hash becomes "<hash>.blob" inside Directory.
        return Path.Combine(Directory, sha256 + BlobExtension);
    }

    /// <summary>
    /// Whether a blob for <paramref name="sha256"/> is already on disk — a reuse candidate.
    /// </summary>
    public bool Contains(string sha256) => File.Exists(GetBlobPath(sha256));

    /// <summary>
    /// MARKS the blob as used (last-write = now) and reports whether it still exists.
    /// <see cref="CleanUp"/> skips blobs fresh in LAST-WRITE time, so a blob just marked is spared.
    /// </summary>
    public bool TryKeep(string sha256)
    {
        string blobPath = GetBlobPath(sha256);
        // The existence check first avoids touching a missing file; TryMarkUsed still reports a
        // blob that vanishes mid-touch.
        return File.Exists(blobPath) && TryMarkUsed(blobPath);
    }

    /// <summary>
    /// Makes the outbox directory and returns a fresh temp path inside it for the
    /// caller to write and then <see cref="Adopt"/>.
    /// </summary>
    public string CreateTempPath()
    {
        // Created here so the temp file and the blob share one directory, which keeps the later
        // move a rename.
        System.IO.Directory.CreateDirectory(Directory);
        return Path.Combine(
            Directory,
            "incoming" + TempMarker + Guid.NewGuid().ToString("N")
        );
    }

    /// <summary>ADOPTS a freshly built temp file as the <paramref name="sha256"/> blob — TOUCH an existing one or MOVE the new one
    /// in; the temp is CONSUMED either way.
    /// Returns whether a NEW blob was stored — false when an existing one was touched instead.</summary>
    public bool Adopt(string sha256, string tempPath)
    {
        // Touching the existing blob protects it from a concurrent CleanUp before the redundant
        // temp is dropped.
        if (TryKeep(sha256))
        {
            File.Delete(tempPath);
            return false;
        }

        return MoveIntoPlace(tempPath, GetBlobPath(sha256));
    }

    /// <summary>
    /// Deletes reclaimable blobs: a blob must be unreferenced, and either confirmed shipped or past
    /// <paramref name="minimumAge"/>, before it goes. CLAIM-THEN-DELETE: each condemned blob is RENAMED first,
    /// re-checked, then deleted — a blob marked used in the meantime is moved back instead.
    /// Returns the number of files deleted.
    /// </summary>
    public int CleanUp(
        ISet<string> referencedHashes,
        ISet<string> confirmedHashes,
        TimeSpan minimumAge
    )
    {
        if (!System.IO.Directory.Exists(Directory))
        {
            return 0;
        }

        // A blob last written after this moment counts as fresh; e.g. a 1-hour minimumAge at 12:00
        // spares anything written after 11:00.
        DateTime cutoff = DateTime.UtcNow - minimumAge;
        int deleted = 0;
        // A POINT-IN-TIME snapshot — files arriving mid-loop are left to the next run.
        foreach (FileInfo file in new DirectoryInfo(Directory).EnumerateFiles().ToList())
        {
            // Claimed files are checked first so they are never treated as plain non-blob files
            // and deleted.
            if (file.Name.EndsWith(ClaimedMarker, StringComparison.Ordinal))
            {
                // A claim left unfinished by an earlier run: restore the blob.
                TryRestoreClaimed(file.FullName);
                continue;
            }

            string? hash = GetBlobHash(file.Name);
            bool reallyShipped = hash is not null && confirmedHashes.Contains(hash);
            // A file that isn't a blob is deleted outright once it is past the age cutoff.
            if (hash is not null && referencedHashes.Contains(hash))
            {
                continue;
            }

            // A confirmed-shipped blob skips the age check and is reclaimed at once.
            if (!reallyShipped && file.LastWriteTimeUtc > cutoff)
            {
                continue;
            }

            try
            {
                // Non-blob files, such as abandoned temps, need no claim since nothing reuses them
                // by name.
                if (hash is null)
                {
                    file.Delete();
                    deleted++;
                    continue;
                }

                string claimed = file.FullName + ClaimedMarker;
                // The rename makes the blob invisible to Contains and TryKeep while it is
                // re-checked.
                File.Move(file.FullName, claimed);

                try
                {
                    // Re-probe the CLAIMED path: a reuse that marked the blob after the scan keeps it.
                    if (File.GetLastWriteTimeUtc(claimed) > (reallyShipped ? file.LastWriteTimeUtc : cutoff))
                    {
                        // MoveIntoPlace drops the claimed copy if another blob has taken the name
                        // meanwhile.
                        _ = MoveIntoPlace(claimed, file.FullName);
                        continue;
                    }

                    File.Delete(claimed);
                    deleted++;
                }
                catch (Exception e) when (e is IOException or UnauthorizedAccessException)
                {
                    // On a failed delete the blob goes back rather than being left under its
                    // claimed name.
                    TryRestoreClaimed(claimed);
                }
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                // A racing sweep or in-use file — skipped.
            }
        }

        return deleted;
    }

    /// <summary>
    /// Moves a claimed blob back to its store path. True when the move went through (or a blob
    /// was already in place), false when it failed.
    /// </summary>
    private static bool TryRestoreClaimed(string claimedPath)
    {
        try
        {
            // Strips the marker to recover the store path, e.g. "<hash>.blob.tmp-claimed" to
            // "<hash>.blob".
            _ = MoveIntoPlace(claimedPath, claimedPath[..^ClaimedMarker.Length]);
            return true;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            return false;
        }
    }

    private static readonly TimeSpan MarkUsedRetryDelay = TimeSpan.FromMilliseconds(50);

    private const string BlobExtension = ".blob";
    private const int Sha256HexLength = 64;
    /// <summary>
    /// With a 50 ms base the waits are 50 then 100 ms before the third try throws.
    /// </summary>
    private const int MarkUsedAttempts = 3;

    // Marks temp files; a name carrying it is never a blob.
    private const string TempMarker = ".tmp-";

    // CLAIM-THEN-DELETE marker (CleanUp): a condemned blob is RENAMED here before it is deleted.
    private const string ClaimedMarker = TempMarker + "claimed";

    /// <summary>
    /// Marks a blob as used by updating its last-write time. Returns true if the file
    /// still exists afterwards, false if it is gone. Retries on IO failures while the file
    /// exists, and throws an IOException tagged with <c>Data["BlobPath"]</c> once the
    /// retry budget is spent.
    /// </summary>
    /// <param name="path">The blob path to mark as used.</param>
    /// <returns>True if the blob still exists after the touch, false if it's gone.</returns>
    private static bool TryMarkUsed(string path)
    {
        // Each failure re-checks existence, so a blob deleted meanwhile reports false instead of
        // throwing.
        for (int attempt = 1; attempt <= MarkUsedAttempts; attempt++)
        {
            try
            {
                File.SetLastWriteTimeUtc(path, DateTime.UtcNow);
                return File.Exists(path);
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                if (!File.Exists(path))
                {
                    return false;
                }

                if (attempt == MarkUsedAttempts)
                {
                    throw new IOException("A reused outbox blob couldn't be marked as used", e)
                    {
                        Data = { ["BlobPath"] = path },
                    };
                }

                Thread.Sleep(TimeSpan.FromTicks(MarkUsedRetryDelay.Ticks * attempt));
            }
        }

        // Reached only if MarkUsedAttempts is below one.
        return false;
    }

    /// <summary>
    /// Maps a blob FILE NAME back to its hash, or <c>null</c> if the name isn't a blob's:
    /// it must end with the blob extension and must not carry the temp marker.
    /// </summary>
    /// <param name="fileName">The file name to classify (just the name, not the full path).</param>
    /// <returns>The name without its extension if <paramref name="fileName" /> looks like a blob, otherwise null.</returns>
    private static string? GetBlobHash(string fileName)
    {
        // The extension test ignores case but the marker test is ordinal, so claimed and temp
        // names never pass.
        if (
            !fileName.EndsWith(BlobExtension, StringComparison.OrdinalIgnoreCase)
            || fileName.Contains(TempMarker, StringComparison.Ordinal)
        )
        {
            return null;
        }

        // Only the extension is removed; the remaining name is not validated as a hash here.
        return Path.GetFileNameWithoutExtension(fileName);
    }

    // Moves the source into place unless a file is already there; then the source is deleted instead.
    private static bool MoveIntoPlace(string sourcePath, string blobPath)
    {
        try
        {
            // No overwrite, so an existing blob is never replaced by a second copy.
            File.Move(sourcePath, blobPath, overwrite: false);
            return true;
        }
        catch (IOException) when (File.Exists(blobPath))
        {
            File.Delete(sourcePath);
            return false;
        }
    }
}
