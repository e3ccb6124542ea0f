/*
 * Inserts slides asynchronously and reports success as a bool.
 */
using ElbeLia.Import.Common.Interfaces;
using Zaldaren.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.Import.Common;

public interface ISlideInserter
{
    /// <summary>
    /// Importers are built by a callback that receives the import transaction. The built-in slides
    /// callback is nullable, so callers may pass null.
    /// </summary>
    Task<bool> InsertSlidesAsync(Func<IImportTransaction, Task<IEnumerable<IImporter>>> createImportersFunc,
        Func<IEnumerable<Zaldaren.Design.ISlide>>? createBuiltInSlidesFunc, ResultsInteractionSource resultsInteractionSource,
        int currentView);
}
