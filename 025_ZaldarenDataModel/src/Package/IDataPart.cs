/*
 * Describes a binary data part in a package. It can be loaded from a stored package part, read or
 * written as a stream, filled from another stream, rendered as an Image, saved to a file, and
 * listed with the relationships that reference it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

namespace Zaldaren.DataModel.Package
{
    public interface IDataPart
    {
        IPackage Package { get; }

        string ContentType { get; }

        Uri Uri { get; }

        Image GetImage();

        Stream Read();

        Stream Write();

        void FeedData(Stream sourceStream);

        void Load(IPackage package, IPackagePart packagePart);

        /// <summary>
        /// The token lets the caller cancel a save. progress defaults to null, so callers may omit
        /// it.
        /// </summary>
        bool SaveToFile(string fileName, CancellationToken cancellationToken, IProgress<int> progress = null);

        IEnumerable<IDataPartReferenceRelationship> GetDataPartReferenceRelationships();

        void Destroy();
    }
}
