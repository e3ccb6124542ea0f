using System;
using System.Collections.Generic;
using System.IO;

namespace Zaldaren.IO;

/// <summary>
/// Each thread keeps one reusable scratch stream. A request made while that stream is still out
/// gets a separate stream that is deleted when its state object is disposed.
/// </summary>
public static partial class ScratchFile
{
    /// <summary>
    /// Per-thread flag that marks the cached stream as handed out. It is cleared only when the
    /// non-owning ScratchStreamState is disposed.
    /// </summary>
    [ThreadStatic]
    internal static bool ScratchInUse = false;

    [ThreadStatic]
    private static FileStream? _scratch;

    public static ScratchStreamState GetScratchStream()
    {
        // Reusing the cached stream here would let two callers on this thread share one position
        // and length.
        if (ScratchInUse)
        {
            // ScratchFile is already in use, return a new FileStream object.
            // This will self-dispose the file upon disposing the ScratchStreamState object.
            return new ScratchStreamState(CreateScratchStream(), disposeStream: true);
        }

        ScratchInUse = true;

        if (_scratch != null && _scratch.CanSeek)
        {
            // We're re-using an existing file stream. 
            // Reset the position/length
            FileHelper.ResetStreamWithRetry(_scratch);
        }
        else
        {
            // Create a new file stream.
            _scratch = CreateScratchStream();

            // The list is shared by all threads, unlike _scratch, so access to it must be locked.
            lock (_streams)
            {
                _streams.Add(_scratch);
            }
        }

        // Return a non-self-disposing ScratchStreamState object.
        return new ScratchStreamState(_scratch, disposeStream: false);
    }

    /// <summary>
    /// Creates a standalone FileStream object that is not marked internally as being used.
    /// </summary>
    public static FileStream CreateScratchStream()
    {
        // DeleteOnClose removes the temporary file when the stream is closed.
        return FileHelper.OpenStreamWithRetry(
                path: PathHelper.GetTempFileName(),
                mode: FileMode.Create,
                access: FileAccess.ReadWrite,
                share: FileShare.ReadWrite,
                bufferSize: 4096,
                options: FileOptions.DeleteOnClose);
    }

    private static readonly List<Stream> _streams = [];

    /// <summary>
    /// Closes the cached streams of every thread. Streams from CreateScratchStream are not in the
    /// list. Errors are ignored so that one failing close does not stop the rest.
    /// </summary>
    public static void CloseScratch()
    {
        lock (_streams)
        {
            // Go through all of our known scratch streams that have been
            // created, and close them.Ignore any errors that may be thrown.
            foreach (var stream in _streams)
                if (stream != null)
                {
                    try { stream.Close(); }
                    catch { }
                }

            _streams.Clear();
        }
    }
}

public sealed class ScratchStreamState : DisposableBase
{
    private readonly bool _disposeStream;

    public Stream? Stream { get; private set; }

    public ScratchStreamState(Stream? stream, bool disposeStream)
    {
        Stream = stream;

        _disposeStream = disposeStream;
    }

    protected override void DisposeManagedResources()
    {
        if (_disposeStream && Stream != null)
        {
            // Destroy this file stream.
            Stream.Dispose();
            Stream = null;
        }
    }

    protected override void DisposeUnmanagedResources()
    {
        // Only the cached stream set the flag. A standalone stream never touched it.
        if (!_disposeStream)
        {
            // Reset our scratch file state.
            ScratchFile.ScratchInUse = false;
        }
    }
}
