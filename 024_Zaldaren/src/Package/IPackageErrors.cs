/*
 * Collects package errors: data parts that failed, each with an exception, and assets reported
 * missing.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Package;

public interface IPackageErrors
{
    bool HasErrors { get; }

    IList<IDataPart> DataParts { get; }

    void AddDataPart(IDataPart dataPart, Exception e);
    void AddMissingAsset(object asset);
}
