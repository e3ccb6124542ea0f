/*
 * Holds the list of file checksums that makes up a manifest. It can be built by scanning a folder
 * tree and can check single files against its entries. AddFile and IsFileDirty lock on the
 * instance while they touch the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Zaldaren.Player;

[DataContract(Namespace = "")]
public class FileManifest
{
    public FileManifest()
    {
        Files = new List<FileChecksum>();
    }

    public FileManifest(IEnumerable<FileChecksum> fileChecksumListItems)
    {
        Files = fileChecksumListItems.ToList();
    }

    /// <summary>
    /// A null Files list counts as empty here.
    /// </summary>
    public bool Any()
    {
        return Files != null && Files.Any();
    }

    public IEnumerable<FileChecksum> FileList => Files;

    [DataMember]
    protected List<FileChecksum> Files { get; set; }

    public void AddFile(FileInfo file)
    {
        lock (this)
        {
            Files.Add(new FileChecksum(file));
        }
    }

    public bool IsFileDirty(FileInfo file)
    {
        lock (this)
        {
            // The lookup uses only the file's bare name and takes the first match. A missing
            // entry, or a changed checksum, marks the file dirty.
            FileChecksum currentFileChecksum =
                Files.FirstOrDefault(item => string.Equals(item.FileName, file.Name, StringComparison.OrdinalIgnoreCase));
            return currentFileChecksum == null || !currentFileChecksum.Matches(file);
        }
    }

    public static FileManifest CreateFromDirectory(DirectoryInfo directory, string outputFilename)
    {
        IEnumerable<FileChecksum> checksums = Directory.EnumerateFiles(directory.FullName, "*", SearchOption.AllDirectories).Select(
                item =>
                    new FileChecksum(new FileInfo(item), directory))
            .ToList();

        // exclude output
        return new FileManifest(checksums.Where(item => !String.Equals(new FileInfo(item.FileName).Name, outputFilename, StringComparison.OrdinalIgnoreCase)).ToList());
    }
}
