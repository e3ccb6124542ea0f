/*
 * Async gate for narration generation; EnterAsync returns an IDisposable that the caller owns and
 * must dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.Localization.Narration
{
    public interface INarrationGenerationGate
    {
        Task<IDisposable> EnterAsync(CancellationToken cancellationToken);
    }
}
