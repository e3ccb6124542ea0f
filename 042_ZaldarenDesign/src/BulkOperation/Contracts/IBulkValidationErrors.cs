/*
 * Declares a collector of validation messages, held as a string set per bulk item, together with
 * the distinct messages across all items.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.BulkOperation.Contracts
{
    public interface IBulkValidationErrors
    {
        IReadOnlyDictionary<IBulkOperationItem, HashSet<string>> Errors { get; }

        IReadOnlyCollection<string> UniqueErrorMessages { get; }

        void AddErrorInfo(IBulkOperationItem item, string errorMessage);
    }
}
