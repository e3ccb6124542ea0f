using System;
using System.Threading;

namespace Zaldaren.Threading;

public static class CancellationTokenSourceExtensions
{
    /// <summary>
    /// The source's token; a disposed source throws <see cref="CancellationTokenDisposedException"/>.
    /// </summary>
    public static CancellationToken GetTokenOrThrow(this CancellationTokenSource source)
    {
        try
        {
            return source.Token;
        }
        catch (ObjectDisposedException e)
        {
            throw new CancellationTokenDisposedException(e);
        }
    }
}
