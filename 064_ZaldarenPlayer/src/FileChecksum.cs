/*
 * Records a file's MD5 checksum together with its name, either bare or relative to a base folder,
 * for use in manifests. Two instances are equal when their checksums match exactly and their names
 * match ignoring case. The hash code is built from the same two values, so it agrees with that
 * equality. A separate comparer gives the same test without the Debugger.Break call that Equals
 * makes on a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace Zaldaren.Player;

[DataContract(Namespace = "")]
public class FileChecksum : IEquatable<FileChecksum>
{
    public FileChecksum(FileInfo fileInfo, DirectoryInfo basePath = null)
    {
        // Both values are fixed at construction, so the file must exist and be readable at that
        // moment.
        FileName = GetFileName(fileInfo, basePath);
        Checksum = CalculateCheckSum(fileInfo);
    }

    private string GetFileName(FileInfo file, DirectoryInfo basePath)
    {
        if (basePath == null)
        {
            return file.Name;
        }

        // When the base path has no trailing separator, the relative Uri starts with the folder's
        // own name. For example, base C:\pub and file C:\pub\img\a.png give pub\img\a.png on
        // Windows, and the replace then leaves img\a.png.
        string result = MakeRelativePath(basePath.FullName, file.FullName);

        // Replace removes every case-insensitive occurrence of that prefix, not only the first.
        return result.Replace(basePath.Name + Path.DirectorySeparatorChar, "", StringComparison.OrdinalIgnoreCase);
    }

    public static string CalculateCheckSum(FileInfo fileInfo)
    {
        using (MD5 md5 = MD5.Create())
        using (FileStream stream = File.OpenRead(fileInfo.FullName))
        {
            // The 16-byte digest is stored as a 24-character Base64 string.
            return Convert.ToBase64String(md5.ComputeHash(stream));
        }
    }

    [DataMember]
    public string Checksum { get; set; }

    [DataMember]
    public string FileName { get; set; }

    public static string MakeRelativePath(string fromPath, string toPath)
    {
        if (string.IsNullOrEmpty(fromPath))
        {
            throw new ArgumentNullException(nameof(fromPath));
        }

        if (string.IsNullOrEmpty(toPath))
        {
            throw new ArgumentNullException(nameof(toPath));
        }

        Uri fromUri = new(fromPath);
        Uri toUri = new(toPath);

        if (fromUri.Scheme != toUri.Scheme)
        {
            return toPath;
        } // path can't be made relative.

        // MakeRelativeUri returns an escaped string, so unescaping turns sequences such as %20
        // back into spaces.
        string relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());

        if (toUri.Scheme.ToUpperInvariant() == "FILE")
        {
            // Uri separators are forward slashes, so file paths are switched back to the platform
            // separator.
            relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        }

        return relativePath;
    }

    public bool Matches(FileInfo file)
    {
        // The file is read and hashed again on every call, and only the checksum is compared, not
        // the name.
        return string.Equals(Checksum, CalculateCheckSum(file), StringComparison.Ordinal);
    }

    public static IEqualityComparer<FileChecksum> ChecksumFileNameComparer => ChecksumFileNameComparerInstance;

    #region Debug string when it updates

    public bool Equals(FileChecksum other)
    {
        if (ReferenceEquals(null, other))
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Checksums must match exactly, but names ignore case, so img\a.png and IMG\A.PNG with the
        // same content count as the same entry.
        var isEqual = string.Equals(Checksum, other.Checksum, StringComparison.Ordinal) &&
                      string.Equals(FileName, other.FileName, StringComparison.OrdinalIgnoreCase);

        if (isEqual == false)
        {
            Debugger.Break();
        }

        return isEqual;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((FileChecksum)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Null fields hash as zero, and the name hash ignores case, so values equal under
            // Equals hash alike.
            return ((Checksum?.GetHashCode(StringComparison.Ordinal) ?? 0) * 397) ^
                   (FileName?.GetHashCode(StringComparison.OrdinalIgnoreCase) ?? 0);
        }
    }

    /// <summary>
    /// Static object.Equals handles nulls before calling the override, so two nulls are equal and
    /// one null against a value is not.
    /// </summary>
    public static bool operator ==(FileChecksum left, FileChecksum right) => Equals(left, right);

    public static bool operator !=(FileChecksum left, FileChecksum right) => !Equals(left, right);

    #endregion


    #region Equality Comparer

    private static readonly IEqualityComparer<FileChecksum> ChecksumFileNameComparerInstance =
        new ChecksumFileNameEqualityComparer();

    private sealed class ChecksumFileNameEqualityComparer : IEqualityComparer<FileChecksum>
    {
        public bool Equals(FileChecksum x, FileChecksum y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (ReferenceEquals(x, null))
            {
                return false;
            }

            if (ReferenceEquals(y, null))
            {
                return false;
            }

            if (x.GetType() != y.GetType())
            {
                return false;
            }

            return string.Equals(x.Checksum, y.Checksum, StringComparison.Ordinal) &&
                   string.Equals(x.FileName, y.FileName, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(FileChecksum obj)
        {
            unchecked
            {
                return ((obj.Checksum?.GetHashCode(StringComparison.Ordinal) ?? 0) * 397) ^
                       (obj.FileName?.GetHashCode(StringComparison.OrdinalIgnoreCase) ?? 0);
            }
        }
    }

    #endregion
}
