/*
 * Renders a slide, chosen by template id and slide id, into a stream asynchronously.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IAsyncSlideMetaRenderer
    {
        Task<Stream> RenderAsync(string templateId, string slideId, CancellationToken cancellationToken);
    }
}
