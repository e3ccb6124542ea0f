using System;

namespace Zaldaren.Document;

/// <summary>
/// A package (or one of its parts) could not be opened, read or written.
/// </summary>
[Serializable]
public class XPackageException : Exception
{
    public XPackageException()
    {
    }

    public XPackageException(string message)
        : base(message)
    {
    }

    public XPackageException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
