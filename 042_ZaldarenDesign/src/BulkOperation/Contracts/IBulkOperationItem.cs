/*
 * Declares one unit of a bulk operation: its name, its network, AI and upload needs, and a
 * settable queue flag. Validation writes into a shared error collection, and an async step is
 * cancellable and can skip validation or hide notifications.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.BulkOperation.Contracts
{
    public interface IBulkOperationItem
    {
       string BulkItemName { get; }

       bool RequiresNetwork { get; }

       bool UsesAi { get; }

       bool UploadsAsset { get; }

       bool WaitingInQueue { get; set; }

       Task GetValidationErrorsAsync(IBulkValidationErrors bulkValidationErrors);

       Task FixAsync(bool skipValidation = false, bool hideNotifications = false, CancellationToken cancellationToken = default);

       bool IsFixInProgress();
    }
}
