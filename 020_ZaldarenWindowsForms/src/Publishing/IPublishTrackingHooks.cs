using System;
using System.Threading.Tasks;
using Zaldaren.Design.Publish;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// Publish targets that track publishing: asked before a target publishes whether and how to go
    /// on, and told how the publish ended.
    /// </summary>
    public interface IPublishTrackingHooks
    {
        Task<PublishGateDecision> BeforePublishAsync(IPublishTarget target, Guid publishInstanceId);

        Task AfterPublishAsync(PublishOutcome outcome);
    }
}
