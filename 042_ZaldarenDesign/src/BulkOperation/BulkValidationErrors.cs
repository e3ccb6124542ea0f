/*
 * Collects validation messages for each bulk operation item, keeping each message once per item.
 * Errors exposes a read-only view of the dictionary, and UniqueErrorMessages merges every item's
 * messages into one distinct list.
 */
using Zaldaren.Design.BulkOperation.Contracts;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Zaldaren.Design.BulkOperation
{
    public class BulkValidationErrors : IBulkValidationErrors
    {
        #region Constants and Fields

        private readonly Dictionary<IBulkOperationItem, HashSet<string>> errors = [];

        #endregion Constants and Fields

        #region Properties

        /// <summary>
        /// The wrapper cannot be modified, but the HashSets it returns are the live ones.
        /// </summary>
        public IReadOnlyDictionary<IBulkOperationItem, HashSet<string>> Errors => new ReadOnlyDictionary<IBulkOperationItem, HashSet<string>>(errors);

        public IReadOnlyCollection<string> UniqueErrorMessages => errors.Values.SelectMany(e => e).Distinct().ToList().AsReadOnly();

        #endregion Properties

        #region Helpers Methods

        public void AddErrorInfo(IBulkOperationItem item, string errorMessage)
        {
            if (!errors.TryGetValue(item, out var itemErrorMessages))
            {
                // An item's first message creates its set, and a repeated message for the same
                // item is dropped by the set.
                errors.Add(item, [errorMessage]);
            }
            else
            {
                _ = itemErrorMessages.Add(errorMessage);
            }
        }

        #endregion
    }
}
