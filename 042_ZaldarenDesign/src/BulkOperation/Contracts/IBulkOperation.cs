/*
 * Declares a running bulk operation, with a completion event, an in-progress flag, full and
 * partial cancellation state, and async steps. RunValidationsAsync returns a bool, while the other
 * two steps return nothing.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.BulkOperation.Contracts
{
    public interface IBulkOperation
    {
        event EventHandler NotifyComplete;

        bool IsBulkOperationInProgress { get; }
        string Name { get; }

        bool IsCanceled { get; }
        bool IsPartiallyCanceled { get; }

        Task<bool> RunValidationsAsync();
        Task FixAsync();
        Task TerminateAsync();
    }
}
