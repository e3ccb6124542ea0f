using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Document.Parts;
using Zaldaren.Package;
using Zaldaren.Properties;

namespace Zaldaren.Document;

/// <summary>
///     Base class for all parts in a package. If you create a new part type, you must inherit your part from this
///     class.
/// </summary>
/// <remarks>
///     An instance of <seealso cref="XPart" /> references the package that it is contained within and also
///     references the logical part that it represents (its return values and operations are all based on either the
///     package or the base logical part).
///     Contents of a part: At the most basic level a part in a package is simply its name, content type and content.
///     Additionally, however, there is a big amount of other information that OPC requires to be stored associated with
///     a part or is optionally allowed to be stored along with the part.
///     A part has the following information associated with it as per the OPC guidelines:
///     - Its name - <seealso cref="Uri" />
///     - Its content type - <seealso cref="ContentType" />
///     - its content (data)
///     - its list of relationships
///     - its parent relationship (if any)
/// </remarks>
public abstract class XPart : XPartContainer, IPart
{
    /// <summary>
    ///     Package this part is contained within.
    /// </summary>
    private IPackage package;

    /// <summary>
    ///     The package part that this instance of XPart references.
    /// </summary>
    private IPackagePart part;

    /// <summary>
    ///     Used for Disposing this part.
    /// </summary>
    private bool disposed;

    /// <summary>
    ///     Indicates that the contents of the document has been altered. This is to ensure that the contents are
    ///     not re-written unnecessarily when the package is being saved.
    /// </summary>
    private bool dirty = true;

    /// <summary>
    ///     The XPart's XDocument.
    /// </summary>
    private XDocument xdocument;


    /// <summary>
    ///     URI that refers to the content of this part.
    /// </summary>
    /// <remarks>
    ///     URIs are used as relational pointers, the target of a relationship is referenced using a Uri with either relative
    /// or
    ///     absolute syntax.
    ///     Part URIs are not relative. If the URI of the part is specified in its relative form, it is resolved against the
    ///     base URI of the package.
    ///     All part URIs have the package URI as the base URI except those that have been marked as external.
    /// </remarks>
    public Uri Uri => part.Uri;

    /// <summary>
    ///     String value indicating the type of content this part contains.
    /// </summary>
    public virtual string ContentType => part.ContentType;

    /// <summary>
    ///     Gets the package.
    /// </summary>
    /// <value>Specifies the current package.</value>
    public override IPackage Package => package;

    /// <summary>
    ///     Gets the parent part of the current part, which is always the current part itself.
    /// </summary>
    /// <value>The current part.</value>
    public override IPart Parent => this;

    /// <summary>
    ///     This method is used for determining the target path.
    /// </summary>
    internal protected virtual string TargetPath => null;

    /// <summary>
    ///     Gets the relationship type.
    /// </summary>
    public abstract string RelationshipType { get; }

    /// <summary>
    ///     This method is used for determining the target file extension.
    /// </summary>
    internal virtual string TargetFileExtension => ".xml";

    /// <summary>
    ///     This method is used for determining the target name.
    /// </summary>
    internal protected abstract string TargetName { get; }

    /// <summary>
    ///     Gets a read-only <see cref="Stream" /> to the data in this <see cref="XPart" />.
    /// </summary>
    /// <remarks>Callers must Dispose the <see cref="Stream" />.</remarks>
    /// <returns>The data in the <see cref="XPart" /> as a <see cref="Stream" />.</returns>
    /// <exception cref="InvalidOperationException">The <see cref="XPart" /> was deleted from the <see cref="IPackage" />.</exception>
    public Stream Read()
    {
        ThrowIfObjectDisposed();
        // Each call opens a new stream, which the caller owns and must dispose.
        return new XStream(package, part, FileMode.Open, FileAccess.Read, null);
    }

    /// <summary>
    ///     Gets a writable <see cref="Stream" /> to the data in this <see cref="XPart" />.
    /// </summary>
    /// <remarks>Callers must Dispose the <see cref="Stream" />.</remarks>
    /// <returns>The data in the <see cref="XPart" /> as a <see cref="Stream" />.</returns>
    /// <exception cref="InvalidOperationException">The <see cref="XPart" /> was deleted from the <see cref="IPackage" />.</exception>
    public Stream Write()
    {
        ThrowIfObjectDisposed();
        // FileMode.Create replaces the part's existing content rather than appending to it.
        return new XStream(package, part, FileMode.Create, FileAccess.ReadWrite, null);
    }

    /// <summary>
    ///     Gets or sets the document for this part.
    /// </summary>
    public XDocument Document
    {
        get
        {
            if (xdocument == null)
            {
                // Double-checked lock on the package, so concurrent first reads of this part parse
                // its content only once.
                lock (package)
                {
                    if (xdocument == null)
                    {
                        // Get the xml stream from the document part
                        using (var stream = part.GetStream(FileMode.Open, FileAccess.Read))
                        {
                            xdocument = XPartDocumentCodec.Read(stream);
                        }
                        // Content just read matches what is stored, so it is not marked changed.
                        dirty = false;
                    }
                }
            }

            return xdocument;
        }
        set
        {
            // An equal root keeps the current instance and the dirty flag as they are. Only a
            // different tree replaces it and marks it changed. With no document loaded yet, value
            // is taken without comparison.
            if (xdocument == null || XNode.DeepEquals(xdocument.Root, value.Root) == false)
            {
                xdocument = value;
                dirty = true;
            }
        }
    }

    /// <summary>
    ///     Creates a new part and adds it to a relationship specified via a reference part.
    /// </summary>
    /// <returns>The new reference part.</returns>
    public IMediaDataPart AddMediaDataPart(MediaDataPartType mediaDataPartType, string targetName)
    {
        ThrowIfObjectDisposed();
        var part = new MediaDataPart();
        // The part gets its URI and package part before it is added to the package's data part
        // list.
        part.CreateInternal(Package, this, mediaDataPartType, targetName);
        Package.AddDataPartToList(part);
        return part;
    }


    /// <summary>
    ///     Copies a media part's attributes, binary stream, and relationships.
    /// </summary>
    /// <param name="mediaDataPart"></param>
    public long Copy(IMediaDataPart mediaDataPart)
    {
        ThrowIfObjectDisposed();

        var part = new MediaDataPart();
        part.CreateInternal(Package, this, mediaDataPart.ContentType, mediaDataPart.Uri);
        Package.AddDataPartToList(part);

        // copy the binary data
        var length = 0L;
        using (var dataStream = mediaDataPart.Read())
        {
            // Length is taken before FeedData consumes the stream, and it is the value returned.
            length = dataStream.Length;
            part.FeedData(dataStream);
        }

        return length;
    }

    /// <summary>
    ///     This method does a check to ensure that the object is not disposed. If it is disposed we throw an exception
    /// </summary>
    protected sealed override void ThrowIfObjectDisposed()
    {
        if (disposed)
        {
            throw new InvalidOperationException(ExceptionMessages.PartIsDestroyed);
        }
    }

    /// <summary>
    ///     This method indicates if the part has been loaded.
    /// </summary>
    public bool Loaded => xdocument != null;

    /// <summary>
    ///     Creates a relationship between this part and another part. The relationship is defined as having an origin
    ///     object of type RelationshipPart and a target object of type ReferencePart.
    /// </summary>
    /// <param name="targetUri">target Uri (can be internal relative Uri, internal absolute Uri, or external absolute Uri)</param>
    /// <param name="targetMode">indicates whether the target is internal to the package or external</param>
    /// <param name="relationshipType">relationship type</param>
    /// <returns>The new relationship.</returns>
    public sealed override IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode,
        string relationshipType)
    {
        ThrowIfObjectDisposed();
        return part.CreateRelationship(targetUri, targetMode, relationshipType);
    }

    /// <summary>
    ///     Creates a relationship between this part and another part. The relationship is defined as having an origin
    ///     object of type RelationshipPart and a target object of type ReferencePart.
    /// </summary>
    /// <param name="targetUri">target URI (can be internal relative URI, internal absolute URI, or external absolute URI)</param>
    /// <param name="targetMode">indicates whether the target is internal to the package or external</param>
    /// <param name="relationshipType">relationship type</param>
    /// <param name="id">
    ///     string id for this relationship - does not have to be unique in the Package, but has to be unique in
    ///     the containing Part. Can be null.
    /// </param>
    /// <returns>new PackageRelationship that defines the desired relationship</returns>
    public sealed override IPackageRelationship CreateRelationship(Uri targetUri, TargetMode targetMode,
        string relationshipType, string id)
    {
        ThrowIfObjectDisposed();
        return part.CreateRelationship(targetUri, targetMode, relationshipType, id);
    }

    /// <summary>
    ///     Deletes the relationship with the specified id from this part.
    /// </summary>
    public sealed override void DeleteRelationship(string id)
    {
        ThrowIfObjectDisposed();
        part.DeleteRelationship(id);
    }

    /// <summary>
    ///     Deletes the element from the underlying package.
    /// </summary>
    public void Destroy()
    {
        // Removes the part from the persisted package and drops its child parts and references.
        // Later calls then fail in ThrowIfObjectDisposed.
        Package.PersistedPackage.DeletePart(Uri);

        PartDictionary.Clear();
        ReferenceRelationshipList.Clear();

        disposed = true;
    }

    /// <summary>
    ///     This method finds every part that is reachable from this part.
    /// </summary>
    /// <param name="reachableParts">The collection of parts to add the newly found parts to. Cannot be null.</param>
    public sealed override void FindAllReachableParts(IDictionary<IPart, bool> reachableParts)
    {
        ThrowIfObjectDisposed();

        if (reachableParts == null)
        {
            throw new ArgumentNullException("reachableParts");
        }

        // Add throws if this part is already in the dictionary, so callers pass one without it.
        // Children already present are skipped, which ends recursion on cycles.
        reachableParts.Add(this, false);
        foreach (var childPart in ChildrenParts.Values)
        {
            if (!reachableParts.ContainsKey(childPart))
            {
                childPart.FindAllReachableParts(reachableParts);
            }
        }
    }

    /// <summary>
    ///     This is used to check the content type extension use for all content types.
    /// </summary>
    protected virtual bool IsContentTypeFixed => false;

    /// <summary>
    ///     Creates a part that can be referenced from another part.
    /// </summary>
    /// <param name="parentPackage">The Package that parents newly created part.</param>
    /// <param name="parent">The parent part.</param>
    /// <param name="contentType">The type of content for the new part.</param>
    /// <param name="targetExt">The default extension for the target of the part.</param>
    public void CreateInternal(IPackage parentPackage, IPart parent, string contentType, string targetExt)
    {
        // At least one of package and parent must be given. If both are, the parent must belong to
        // that package, and a missing package is taken from the parent.
        if ((parentPackage == null) && (parent == null))
        {
            throw new ArgumentNullException(ExceptionMessages.PackageRelatedArgumentNullException);
        }

        if (parent != null && parentPackage != null && parent.Package != parentPackage)
        {
            throw new ArgumentOutOfRangeException("parent");
        }

        if (parent != null && parentPackage == null)
        {
            parentPackage = parent.Package;
        }

        // This xpart is immutable once it is associated with a partPiece i.e., once the following check succeeds, and
        //    that is to enforce one xpart - one partPiece requirement
        if (part != null)
        {
            // A part is bound to one package part only, so a second CreateInternal call throws.
            throw new InvalidOperationException();
        }

        package = parentPackage;

        Uri parentUri;
        if (parent != null)
        {
            parentUri = parent.Uri;
        }
        else
        {
            // Without a parent, the new part's URI is based at the package root.
            parentUri = new Uri("/", UriKind.Relative);
        }

        // A null TargetPath means the same folder as the parent.
        var currentTargetPath = TargetPath ?? ".";

        string currentTargetExtension;

        // Extension order: the package's extension for the content type, unless
        // IsContentTypeFixed; then targetExt; then TargetFileExtension. For example, a content
        // type the provider does not know, with a null targetExt, gives ".xml" unless a subclass
        // overrides it.
        if (IsContentTypeFixed || package.PartExtensionProvider.TryGetValue(contentType, out currentTargetExtension) ==
            false)
        {
            // either the content type is fixed or we did not find a valid content type
            currentTargetExtension = targetExt;
        }

        // If the target extension is not set, fall back to the default target file extension

        if (currentTargetExtension == null)
        {
            currentTargetExtension = TargetFileExtension;
        }

        // parentUri is reused here to hold the new part's unique URI.
        parentUri = package.GetUniquePartUri(contentType, parentUri, currentTargetPath, TargetName,
            currentTargetExtension);

        // create part using the package for the given content type
        part = package.CreatePackagePart(parentUri, contentType);
    }

    /// <summary>
    ///     Loads a part into memory
    /// </summary>
    /// <param name="openXmlPackage">The Package to parent the new part.</param>
    /// <param name="parent">The package's parent part.</param>
    /// <param name="uriTarget">The URI of the source part.</param>
    /// <param name="id">The ID of the relationship from the source part to the new part.</param>
    /// <param name="loadedParts"></param>
    public void Load(IPackage openXmlPackage, IPart parent, Uri uriTarget, string id,
        Dictionary<Uri, IPart> loadedParts)
    {
        // uriTarget and id must be non-null. Package and parent follow the same rules as in
        // CreateInternal.
        if (uriTarget == null)
        {
            throw new ArgumentNullException("uriTarget");
        }

        if (id == null)
        {
            throw new ArgumentNullException("id");
        }

        if (openXmlPackage == null && parent == null)
        {
            throw new ArgumentNullException(ExceptionMessages.PackageRelatedArgumentNullException);
        }

        if (parent != null && openXmlPackage != null && parent.Package != openXmlPackage)
        {
            throw new ArgumentOutOfRangeException("parent");
        }

        if (parent != null && openXmlPackage == null)
        {
            openXmlPackage = parent.Package;
        }

        package = openXmlPackage;
        // part must be set before the next line, since ContentType and Uri both read from it.
        part = Package.PersistedPackage.GetPart(uriTarget);
        Package.ReserveUri(ContentType, Uri);
        var relationships = new PackagePartRelationshipPropertyCollection(part);
        LoadReferencedPartsAndRelationships(openXmlPackage, this, relationships, loadedParts);
    }

    /// <summary>
    ///     Persist the part data before closing.
    /// </summary>
    public void Save()
    {
        // Writes whenever a document is held, then clears the dirty flag.
        if (xdocument != null)
        {
            using (var partStream = Write())
            {
                // Write opens with FileMode.Create, so the stored content is replaced by the
                // serialized document.
                XPartDocumentCodec.Write(partStream, xdocument);
            }

            dirty = false;
        }
    }

    /// <summary>
    ///     Copies the contents of a source stream to a target stream.
    /// </summary>
    public static void CopyStream(Stream sourceStream, Stream targetStream)
    {
        if (sourceStream == null)
        {
            throw new ArgumentNullException(nameof(sourceStream));
        }

        // Disposing the BinaryReader also closes sourceStream. targetStream stays open and belongs
        // to the caller.
        using (var source = new BinaryReader(sourceStream))
        {
            var buffer = new byte[4096];
            var read = 0;
            do
            {
                // Copies in 4096-byte chunks until Read returns 0 at the end of the source.
                read = source.Read(buffer, 0, 4096);
                if (read > 0)
                {
                    targetStream.Write(buffer, 0, read);
                }
            } while (read > 0);
        }
    }
}
