/*
 * Paste handler with a synchronous CanPaste check and a cancellable PasteAsync that yields a
 * PasteResult.
 */
using System.Threading.Tasks;
using System.Threading;

namespace Zaldaren.Design.Clipboard
{
    internal interface IClipboardPasteHandlerV2
    {
        bool CanPaste(ClipboardPasteContext context);
        Task<PasteResult> PasteAsync(ClipboardPasteContext context, CancellationToken cancellationToken);
    }
}
