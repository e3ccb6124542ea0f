/*
 * Declares the entry point that runs a named bulk operation over a list of items with a source
 * string. An operation can be started, or started and awaited with a cancellation token, and is
 * later terminated or fetched by that same name.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.BulkOperation.Contracts
{
    public interface IBulkOperationManager
    {
        Task StartAsync(string operationName,  string source, IList<IBulkOperationItem> bulkOperationItems, bool showToaster = true);

        Task StartAndWaitAsync(string operationName, string source, IList<IBulkOperationItem> bulkOperationItems, bool showToaster = true, CancellationToken cancellationToken = default);

        Task TerminateAsync(string operationName);

        IBulkOperation GetBulkOperation(string operationName);
    }
}
