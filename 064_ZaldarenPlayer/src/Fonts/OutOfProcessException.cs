using System;

namespace Zaldaren.Player.Fonts;

/// <summary>
/// A failure of font work done outside this process; <see cref="Woff"/> reports it and gives no bytes.
/// </summary>
[Serializable]
public sealed class OutOfProcessException : Exception
{
    public OutOfProcessException(string message, Exception innerException = null)
        : base(message, innerException)
    {
    }
}
