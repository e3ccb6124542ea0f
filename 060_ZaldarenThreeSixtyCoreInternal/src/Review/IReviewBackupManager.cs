using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal.Review
{
    /// <summary>
    /// Queues review backups and runs them in the background.
    /// </summary>
    internal interface IReviewBackupManager
    {
        Task EnqueueBackupAsync(ObjectContentJson objectContentJson);
    }
}
