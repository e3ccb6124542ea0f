using ElbeLia.Import.Common.Interfaces;

namespace ElbeLia.Import.Common;

/// <summary>
/// Each call returns a transaction that the caller owns and must commit or abort, then dispose.
/// </summary>
public interface IImportTransactionFactory
{
    /// <summary>
    /// This method creates an import transaction class that is used by the importer providers
    /// </summary>
    IImportTransaction Create();
}
