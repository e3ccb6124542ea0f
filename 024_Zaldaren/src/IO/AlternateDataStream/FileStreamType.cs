namespace Zaldaren.IO.AlternateDataStream;

/// <summary>
/// Provides a set of values to identify the Stream Types for <see cref="BackupStreamInfo"/>.
/// </summary>
public enum FileStreamType
{
    /// <summary>
    /// <para>
    /// An unknown stream header type was read.
    /// </para>
    /// <para>
    /// This means that <see cref="Zaldaren.IO.BackupStreamInfo"/> read a header value that aren't defined in
    /// <a href="https://docs.microsoft.com/en-us/windows/win32/api/winbase/ns-winbase-win32_stream_id#remarks">
    /// Win32_Stream_Id</a> structure.
    /// </para>
    /// </summary>
    Unknown = 0x0,

    /// <summary>
    /// <para>
    /// The backup stream represents standard data.
    /// </para>
    /// <para>
    /// Regular file content is stored in data streams. On UNIX-based file systems 
    /// (including Linux and iOS), all regular content is always stored in data streams.
    /// </para>
    /// </summary>
    Data = 0x1,

    /// <summary>
    /// <para>
    /// The backup stream contains extended attribute information.
    /// </para>
    /// <para>
    /// Extended attributes contain information about additional properties 
    /// of a file or directory that are not standard properties defined by a file system.
    /// </para>
    /// <para>
    /// For a file, extended attributes might be used to provide information 
    /// about who is the author of the file. 
    /// For a directory, extended attributes might be used to provide templates 
    /// to use when creating new files in that directory.
    /// </para>
    /// </summary>
    ExtendedAttributes = 0x2,

    /// <summary>
    /// <para>
    /// The backup stream represents security data.
    /// </para>
    /// <para>
    /// Required for security descriptors, which contains information 
    /// about who owns a file or directory and who can access a file or directory.
    /// </para>
    /// </summary>
    SecurityData = 0x3,

    /// <summary>
    /// <para>
    /// The backup stream is an alternate data stream (ADS).
    /// </para>
    /// <para>
    /// Alternate data streams are sections of NTFS files and directories that contain metadata 
    /// not accessible through standard file I/O.
    /// </para>
    /// <para>
    /// Applications store metadata in the ADS to describe the contents and purpose of the file, 
    /// how the file should be displayed in a UI, 
    /// and add information such as a thumbnail bitmap that is associated with the file.
    /// </para>
    /// </summary>
    AlternateDataStream = 0x4,

    /// <summary>
    /// Contain information about a link.
    /// </summary>
    Link = 0x5,

    /// <summary>
    /// The backup stream represents property data.
    /// </summary>
    PropertyData = 0x6,

    /// <summary>
    /// <para>
    /// The backup stream represents object identifier information.
    /// </para>
    /// </summary>
    ObjectId = 0x7,

    /// <summary>
    /// <para>
    /// The backup stream contains reparse point data.
    /// </para>
    /// </summary>
    ReparseData = 0x8,

    /// <summary>
    /// <para>
    /// The backup stream is a sparse file.
    /// </para>
    /// <para>
    /// A <a href="https://docs.microsoft.com/en-us/windows/win32/fileio/sparse-files">sparse file</a>
    /// is a type of file that NTFS offers for efficient use when most of a file's logical ranges
    /// contain zeros.
    /// </para>
    /// </summary>
    SparseBlock = 0x9,

    /// <summary>
    /// <para>
    /// The backup stream represents transactional data.
    /// </para>
    /// </summary>
    TransactionData = 0xA,
}
