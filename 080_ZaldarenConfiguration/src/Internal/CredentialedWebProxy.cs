using System.Net;
using System;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// A <see cref="IWebProxy" /> that injects <see cref="ICredentials" />.
/// </summary>
/// <param name="inner">The inner.</param>
/// <param name="credentials">
/// The credentials.
/// </param>
internal sealed class CredentialedWebProxy(IWebProxy? inner, ICredentials? credentials) : IWebProxy
{
    /// <inheritdoc />
    public ICredentials? Credentials { get; set; } = credentials;

    /// <inheritdoc />
    public Uri? GetProxy(Uri? destination) => inner?.GetProxy(destination);

    /// <inheritdoc />
    public bool IsBypassed(Uri? host) => inner?.IsBypassed(host) ?? true;
}
