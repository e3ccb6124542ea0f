/*
 * Collects problems found in a package: failed data parts with their exceptions, and missing
 * assets.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.DataModel.Package
{
    public interface IPackageErrors
    {
        bool HasErrors { get; }

        IList<IDataPart> DataParts { get; }

        void AddDataPart(IDataPart dataPart, Exception e);

        void AddMissingAsset(object asset);
    }
}
