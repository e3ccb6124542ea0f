/*
 * Describes a binary package part: content type and URI, streams to read and write, an image view,
 * loading from a package part, saving to a file with cancellation and progress, references and
 * Destroy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

namespace Zaldaren.Package;

public interface IDataPart
{
    IPackage Package { get; }

    string ContentType { get; }

    System.Uri Uri { get; }

    Image GetImage();

    Stream Read();

    Stream Write();

    void FeedData(Stream sourceStream);

    void Load(IPackage package, IPackagePart packagePart);

    bool SaveToFile(string fileName, CancellationToken cancellationToken, IProgress<int> progress = null);

    IEnumerable<IDataPartReferenceRelationship> GetDataPartReferenceRelationships();

    void Destroy();
}
