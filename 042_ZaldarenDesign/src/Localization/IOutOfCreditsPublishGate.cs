/*
 * For a publish operation, decides asynchronously whether to halt or to publish the source
 * language only.
 */
using System.Threading.Tasks;

namespace Zaldaren.Design.Localization
{
    public interface IOutOfCreditsPublishGate
    {
        Task<OutOfCreditsResolution> ResolvePublishAsync(PublishOperationContext context);
    }

    public enum OutOfCreditsResolution
    {
        Halt,
        PublishSourceLanguageOnly
    }
}
