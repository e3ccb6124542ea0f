using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.IO.PackagingShim;
using Zaldaren.Package;

namespace Zaldaren.Document;

/// <summary>
///     This class will provide the properties portion for package.
/// </summary>
public sealed class XPackageProperties : IDisposable
{
    private bool disposed;

    /// <summary>
    /// Cached on first read of Thumbnail. A package without a thumbnail leaves it null, so the
    /// lookup runs again on each read.
    /// </summary>
    private Image thumbnail;

    /// <summary>
    /// Kept open as long as thumbnail lives, because an Image from Image.FromStream needs its
    /// source stream to stay open.
    /// </summary>
    private Stream thumbnailStream;

    /// <summary>
    ///     The openxml package to which the property phase belongs
    /// </summary>
    private readonly IPersistedPackage package;

    /// <summary>
    ///     This property will return the thumbnail part.
    /// </summary>
    public Image Thumbnail => thumbnail ??= GetThumbnail();

    /// <summary>
    ///     This property will return the summary part's stream.
    /// </summary>
    public Stream Summary =>
        this.package.GetRelationshipsByType("metadata/summary").FirstOrDefault() is
            { } metadataSummaryRelationship
            ? this.package.GetPart(metadataSummaryRelationship.TargetUri).GetStream(FileMode.Open, FileAccess.Read)
            : null;


    /// <summary>
    ///     Exposes the ContentProperties on the Package object
    /// </summary>
    public IPackageProperties Properties => package.PackageProperties;

    /// <summary>
    ///     This method will return the thumbnail part's stream.
    /// </summary>
    private Stream GetThumbnailStream()
    {
        // Only the first relationship of this type is used. With none, null is returned rather
        // than throwing.
        return package.GetRelationshipsByType("metadata/thumbnail")
            .FirstOrDefault() is
            { } metadataThumbnailRelationship
            ? package.GetPart(metadataThumbnailRelationship.TargetUri).GetStream(FileMode.Open, FileAccess.Read)
            : null;
    }

    /// <summary>
    ///     This method will return the thumbnail part.
    /// </summary>
    private Image GetThumbnail()
    {
        thumbnailStream ??= GetThumbnailStream();
        return thumbnailStream != null ? Image.FromStream(thumbnailStream) : null;
    }

    /// <summary>
    ///     Gets or sets a value indicating whether the package should get closed as part of disposing the properties.
    /// </summary>
    /// <value><c>true</c> if the package should get closed as part of disposing the properties; otherwise, <c>false</c>.</value>
    private readonly bool closePackage = true;

    /// <summary>
    ///     This is a private constructor. User can not create property part.
    /// </summary>
    /// <param name="filePath"></param>
    private XPackageProperties(string filePath)
    {
        package = PackageShim.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
    }

    /// <summary>
    ///     PackageProperties Constructors.
    /// </summary>
    /// <param name="package"></param>
    public XPackageProperties(IPackage package)
    {
        this.package = package.PersistedPackage;
        // A package handed in belongs to the caller and is left open on Dispose. Only a package
        // opened by Open(filePath) is closed here.
        closePackage = false;
    }

    /// <summary>
    ///     This is used to open the properties part.
    /// </summary>
    public static XPackageProperties Open(string filePath)
    {
        return new XPackageProperties(filePath);
    }

    /// <summary>
    ///     Releases resources used by the <see cref="XPackageProperties" />.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    ///     Releases the resources used by the <see cref="XPackageProperties" />.
    /// </summary>
    /// <param name="disposing">Whether or not the function was called from <see cref="Dispose()" /> (rather than the finalizer).</param>
    private void Dispose(bool disposing)
    {
        // Calls after the first do nothing.
        if (!disposed)
        {
            if (disposing)
            {
                // The thumbnail and its stream are released only when
                // MigrationHelpers.IsFrameworkOrWindows() returns true.
                if (MigrationHelpers.IsFrameworkOrWindows())
                {
                    // The image is disposed before its stream, since the image reads from that
                    // stream while it lives.
                    thumbnail?.Dispose();
                    thumbnail = null;

                    thumbnailStream?.Dispose();
                    thumbnailStream = null;
                }

                // Close the package if it was opened by this instance
                if (closePackage)
                {
                    package.Close();
                }
            }

            disposed = true;
        }
    }
}
