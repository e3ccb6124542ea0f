/*
 * Stores per-service API URI overrides in the apiUriOverrides file, with each key formed as
 * "service:" followed by the service name.
 */
using System;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Doubles.IO;

namespace Zaldaren.Configuration.Internal;

internal class FileSystemApiUriOverrideParser : FileSystemConfigParser, IFileSystemApiUriOverrideParser
{
    private const string ServiceOverrideKeyPrefix = "service:";

    protected override string FileName => "apiUriOverrides";

    public FileSystemApiUriOverrideParser(IFileSystem fileSystem, ISubscriptionChannelInformation subscriptionChannelInformation) : base(fileSystem,
        subscriptionChannelInformation)
    {
    }

    public bool TryGetServiceValue(string serviceName, out Uri uriOverride)
    {
        var value = GetValueCore(ServiceOverrideKeyPrefix + serviceName);
        // A value that is not a well-formed absolute URI counts as no override, so the method
        // returns false.
        uriOverride = !string.IsNullOrWhiteSpace(value) && Uri.IsWellFormedUriString(value, UriKind.Absolute) &&
                      Uri.TryCreate(value, UriKind.Absolute, out var uri)
                          ? uri
                          : null;

        return uriOverride != null;
    }

    /// <summary>
    /// Passing null removes the service's line, since SetValueCore drops matching lines for a blank
    /// value and appends nothing for null.
    /// </summary>
    public void SetServiceValue(string serviceName, Uri uriOverride) => SetValueCore(ServiceOverrideKeyPrefix + serviceName, uriOverride?.OriginalString);
}
