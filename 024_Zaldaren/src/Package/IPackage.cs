using System;
using System.Collections.Generic;
using System.IO;
using IPartExtensionProvider = Zaldaren.DataModel.Package.IPartExtensionProvider;

namespace Zaldaren.Package;

/// <summary>
/// Lowest level of "content" access
/// </summary>
/// <remarks>
/// This package resembles a Pptx Package but is a narrowed down
/// interpretation since we're supporting Pptx and HtmlPackages
/// where all of this containing interface resembles the usage of packages
/// where html packages have no actual generated content
/// </remarks>
public interface IPackage : IPartContainer, IDisposable
{
    /// <summary>
    /// The persisted store (zip or Open XML) that parts are read from and flushed to.
    /// </summary>
    IPersistedPackage PersistedPackage { get; }

    /// <summary>
    /// This is the main content "anchor"
    /// </summary>
    /// <remarks>
    /// Contains the Project part
    /// </remarks>
    IMainPart MainPart { get; }

    /// <summary>
    /// Some kind of summary, might be an icon, maybe a powerpoint file, some other
    /// generated format OR a "PDF" like format (static content) such as DfRUncoverables.pptx
    /// </summary>
    IPart SummaryPart { get; }

    IPackageProperties PackageProperties { get; }

    IExtendedFileProperties FileProperties { get; }

    IPartExtensionProvider PartExtensionProvider { get; }

    /// <summary>
    /// The underlying file path to open
    /// </summary>
    string FilePath { get; }


    /// <summary>
    /// All media and data parts <see cref="IDataPart"/> in this package 
    /// </summary>
    IEnumerable<IDataPart> DataParts { get; }

    IPackageErrors Errors { get; }

    /// <summary>
    /// Creates the main part; MainPart holds the Project part once it exists.
    /// </summary>
    IMainPart AddMainPart();

    IPart AddSummaryPart();


    /// <summary>
    /// I the open package is editable, release control
    /// </summary>
    void Release();
    /// <summary>
    /// Reload rebuilds the part tree from the persisted package via IPart.Load.
    /// </summary>
    void Reload();
    /// <summary>
    /// Save, then Close; Release gives up editing control of an open editable package.
    /// </summary>
    void Save();
    void Close();
    /// <summary>
    /// Returns false when the data part could not be deleted.
    /// </summary>
    bool DeletePart(IDataPart dataPart);
    /// <summary>
    /// Removes data parts that no part still references through a relationship.
    /// </summary>
    void RemoveOrphanedDataParts();

    /// <summary>
    /// Gets a unique part URI to be used as a candidate for a part name in a package.
    /// </summary>
    /// <param name="contentType">The content type of the part.</param>
    /// <param name="parentUri">
    /// The URI of the parent part which will have a relationship to the part we
    /// are creating. Use null if there is no parent part.
    /// </param>
    /// <param name="targetPath">
    /// If specified, used as the target folder for the part.
    /// </param>
    /// <param name="targetName">
    /// If specified, used as the prefix for the target part's filename.
    /// </param>
    /// <param name="targetExt">
    /// The target extension for the part.
    /// </param>
    /// <returns>Unique part URI for the new part.</returns>
    Uri GetUniquePartUri(string contentType, Uri parentUri, string targetPath, string targetName,
        string targetExt);

    /// <summary>
    /// Marks a URI as taken so GetUniquePartUri will not hand it out again before the part is
    /// created.
    /// </summary>
    void ReserveUri(string contentType, Uri partUri);
    IDataPart AddDataPartToList(IDataPart dataPart);
    IDataPart FindDataPart(Uri partUri);

    IPackagePart CreatePackagePart(Uri partUri, string contentType);

    /// <summary>
    /// Readies the part to receive the given content stream and returns the part to write to.
    /// </summary>
    IPackagePart PreparePackagePartForWrite(IPackagePart packagePart, Stream content);
    IMediaDataPart GetMediaDataPart(string targetName);
}
