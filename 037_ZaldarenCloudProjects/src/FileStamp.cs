using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Zaldaren.CloudProjects;

/// <summary>
/// A file's last-write time + length — only for "did these change?" comparisons,
/// so no content hash is taken.
/// </summary>
public readonly record struct FileStamp(long Length, DateTime LastWriteTimeUtc)
{
    /// <summary>
    /// The file's current stamp, or null if it no longer exists.
    /// </summary>
    public static FileStamp? TryRead(string filePath)
    {
        FileInfo info = new(filePath);
        // Length and time are read from one FileInfo snapshot; a file replaced afterwards isn't
        // seen until the next read.
        return info.Exists ? new FileStamp(info.Length, info.LastWriteTimeUtc) : null;
    }
}
