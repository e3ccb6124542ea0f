using System;
using System.IO.Packaging;
using System.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// The streaming context's state while a project file is read or written: the binder for the
/// file's types and the program versions that wrote the file and that write it now.
/// </summary>
public class FileContext
{
    public SerializationBinder Binder { get; }

    public Version SourceFileVersion { get; }

    public Version DestinationFileVersion { get; }

    /// <summary>
    /// The structured storage of a file of the older binary format, where lists keep their items in
    /// streams of their own; null for a package file.
    /// </summary>
    public EncryptedPackageEnvelope Envelope { get; set; }

    public FileContext(SerializationBinder binder, Version sourceFileVersion, Version destinationFileVersion)
    {
        Binder = binder;
        SourceFileVersion = sourceFileVersion;
        DestinationFileVersion = destinationFileVersion;
    }
}
