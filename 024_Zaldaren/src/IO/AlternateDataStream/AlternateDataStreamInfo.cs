namespace Zaldaren.IO.AlternateDataStream;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using Zaldaren.Runtime.InteropServices;

using Microsoft.Win32.SafeHandles;

/// <summary>
/// Contains information about an alternate data stream for the current file.
/// </summary>
[DebuggerDisplay("{FullPath}")]
public sealed class AlternateDataStreamInfo : IEquatable<AlternateDataStreamInfo>
{
    private const int DefaultBufferSize = 4096;

    /// <summary>
    /// The name and path of the alternate data stream.
    /// </summary>
    public string FullPath { get; }

    /// <summary>
    /// Gets the path of the associated file information.
    /// </summary>
    public string FilePath { get; }

    /// <summary>
    /// The name of the alternate data stream without the path.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Returns <b>true</b> if the parent file contains this alternate data stream.
    /// </summary>
    public bool Exists { get; }

    /// <summary>
    /// Gets the size, in bytes, of the current file.
    /// </summary>
    public long Size { get; }

    /// <summary>
    /// Gets the stream type of the base file.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public FileStreamType StreamType { get; }

    /// <summary>
    /// Initializes an instance of the <see cref="AlternateDataStreamInfo"/> class, which acts as a wrapper for file and alternate data streams.
    /// </summary>
    /// <param name="filePath">The fully qualified drive and path.</param>
    /// <param name="streamName">The name of the file or alternate data stream.</param>
    /// <param name="fullPath">The name and path of the file or alternate data stream.</param>
    /// <param name="exists">A flag indicating whether the file or alternate data stream exists.</param>
    internal AlternateDataStreamInfo(string filePath, string streamName, string fullPath, bool exists)
    {
        // With no full path given, it is built from the file path and stream name.
        if (string.IsNullOrEmpty(fullPath))
        {
            fullPath = FileSystem.BuildStreamPath(filePath, streamName);
        }
        StreamType = FileStreamType.AlternateDataStream;
        FilePath = filePath;
        Name = streamName;
        FullPath = fullPath;
        Exists = exists;
        // Size is read only for an existing stream and stays 0 otherwise.
        if (Exists)
        {
            Size = kernel32.SafeGetFileSize(FullPath);
        }
    }

    public override string ToString() => FullPath;

    /// <summary>
    /// Only FilePath and Name are used, without regard to case, to match Equals. FullPath never
    /// affects equality.
    /// </summary>
    public override int GetHashCode()
    {
        var stringComparer = StringComparer.OrdinalIgnoreCase;
        return stringComparer.GetHashCode(FilePath ?? string.Empty) ^
            stringComparer.GetHashCode(Name ?? string.Empty);
    }

    public override bool Equals(object obj) => Equals(obj as AlternateDataStreamInfo);

    public bool Equals(AlternateDataStreamInfo other)
    {
        if (other is null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        var stringComparer = StringComparer.OrdinalIgnoreCase;
        return stringComparer.Equals(FilePath ?? string.Empty, other.FilePath ?? string.Empty) &&
            stringComparer.Equals(Name ?? string.Empty, other.Name ?? string.Empty);
    }

    /// <summary>
    /// The static object.Equals treats two nulls as equal and a single null as unequal, then calls
    /// the virtual Equals.
    /// </summary>
    public static bool operator ==(AlternateDataStreamInfo first, AlternateDataStreamInfo second) => Equals(first, second);

    public static bool operator !=(AlternateDataStreamInfo first, AlternateDataStreamInfo second) => !Equals(first, second);

    private FileStream Open(FileMode mode, FileAccess access, FileShare share, int bufferSize = DefaultBufferSize, bool useAsync = false)
    {
        // The buffer size must be at least 1.
        if (bufferSize <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(bufferSize), bufferSize, null);
        }
        // The handle must be opened overlapped when useAsync is true, because FileStream requires
        // the handle mode to match its async flag.
        var asyncFlags = useAsync ? EFileAttributes.Overlapped : default;
        SafeFileHandle safeFileHandle = kernel32.SafeCreateFile(FullPath, FileSystem.ToEFileAccess(access), share, default, mode, asyncFlags, default);
        if (safeFileHandle.IsInvalid)
        {
            kernel32.ThrowLastIOError(FullPath);
        }
        return new FileStream(safeFileHandle, access, bufferSize, useAsync);
    }

    /// <summary>
    /// Creates the stream if it is missing and does not truncate existing content. No other handle
    /// may share it while open.
    /// </summary>
    public FileStream OpenWrite() => Open(FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);

    /// <summary>
    /// Fails if the stream does not exist. Others may still read it. Disposing the reader also
    /// closes the file stream.
    /// </summary>
    public StreamReader OpenText() => new(Open(FileMode.Open, FileAccess.Read, FileShare.Read));
}
