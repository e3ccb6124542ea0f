using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Zaldaren.Package;

/// <summary>
/// An "entry" in the zip file
/// </summary>
public interface IPart : IPartContainer
{
    /// <summary>
    /// Part name inside the package; unique across the package.
    /// </summary>
    System.Uri Uri { get; }

    string ContentType { get; }

    string RelationshipType { get; }

    /// <summary>
    /// False until content has been read; check it before relying on Document.
    /// </summary>
    bool Loaded { get; }

    /// <summary>
    /// The part's XML content; changes reach storage only on Save.
    /// </summary>
    XDocument Document { get; set; }

    /// <summary>
    /// Returns the number of bytes written
    /// </summary>
    /// <param name="mediaDataPart"></param>
    /// <returns></returns>
    long Copy(IMediaDataPart mediaDataPart);

    /// <summary>
    /// Read returns the stored content.
    /// </summary>
    Stream Read();

    /// <summary>
    /// Prepares the content for writing via <see cref="Save"/>
    /// </summary>
    /// <returns></returns>
    Stream Write();

    /// <summary>
    /// Called from <see cref="IPackage.Reload"/> to load a part from a package
    /// </summary>
    void Load(
        IPackage openXmlPackage,
        IPart parent,
        System.Uri uriTarget,
        string id,
        Dictionary<System.Uri, IPart> loadedParts);

    /// <summary>
    /// Sets up this new Part to live in a container and be serializeable and deserializable
    /// </summary>
    void CreateInternal(IPackage parentPackage, IPart parent, string contentType, string targetExt);


    /// <summary>
    /// Adds a media part related to this part; reuse by target name is handled at the package
    /// level.
    /// </summary>
    IMediaDataPart AddMediaDataPart(MediaDataPartType mediaDataPartType, string targetName);

    /// <summary>
    /// Flushes writes to the part if there's any written content
    /// </summary>
    void Save();

    /// <summary>
    /// Disposes resources and container if possible
    /// </summary>
    void Destroy();
}
