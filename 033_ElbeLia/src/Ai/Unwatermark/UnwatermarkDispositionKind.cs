/*
 * Lists three disposition kinds: proceed, transient, and permanent.
 */
namespace ElbeLia.Ai.Unwatermark;

internal enum UnwatermarkDispositionKind
{
    Proceed,

    Transient,

    Permanent
}
