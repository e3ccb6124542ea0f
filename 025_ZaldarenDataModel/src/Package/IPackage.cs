/*
 * Describes an open package as the root of the part tree. It extends IPartContainer and
 * IDisposable, wraps a stored IPersistedPackage, and exposes the main and summary parts, the
 * package and file properties, and a separate list of data parts reached through DataParts,
 * FindDataPart and AddDataPartToList. Errors collects data parts that failed, with their
 * exceptions, as well as missing assets.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.DataModel.Package
{
    public interface IPackage : IPartContainer, IDisposable
    {
        IPersistedPackage PersistedPackage { get; }

        IMainPart MainPart { get; }

        IPart SummaryPart { get; }

        IPackageProperties PackageProperties { get; }

        IExtendedFileProperties FileProperties { get; }

        IPartExtensionProvider PartExtensionProvider { get; }

        string FilePath { get; }

        IEnumerable<IDataPart> DataParts { get; }

        IPackageErrors Errors { get; }

        IMainPart AddMainPart();

        IPart AddSummaryPart();

        void Release();

        void Reload();

        void Save();

        void Close();

        bool DeletePart(IDataPart dataPart);

        void RemoveOrphanedDataParts();

        /// <summary>
        /// Takes the content type, parent URI, target path, name and extension separately and
        /// returns a part URI.
        /// </summary>
        Uri GetUniquePartUri(string contentType, Uri parentUri, string targetPath, string targetName, string targetExt);

        void ReserveUri(string contentType, Uri partUri);

        IDataPart AddDataPartToList(IDataPart dataPart);

        IDataPart FindDataPart(Uri partUri);

        /// <summary>
        /// Creates a part through the package with a URI and content type, returning the
        /// lower-level IPackagePart.
        /// </summary>
        IPackagePart CreatePackagePart(Uri partUri, string contentType);

        IMediaDataPart GetMediaDataPart(string targetName);
    }
}
