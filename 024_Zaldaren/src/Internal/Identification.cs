using System;
using Zaldaren.Configuration;

namespace Zaldaren.Internal;

/// <summary>
/// Who is using this installation: ids kept in the settings (anonymous and installation id, made
/// once), an id per process run, and the signed-in user's details once Update is called.
/// </summary>
internal sealed class Identification : IIdentification
{
    private const string AnonymousIdSetting = "AnonymousId";
    private const string InstallationIdSetting = "InstallationId";
    private const string InternalEmailDomain = "@zaldaren.com";

    private readonly ISettings settings;

    public Identification(ISettings settings)
    {
        this.settings = settings;
        SessionId = Guid.NewGuid().ToString();
    }

    public string AnonymousId => GetOrCreateId(AnonymousIdSetting);

    public string InstallationId => GetOrCreateId(InstallationIdSetting);

    public string SessionId { get; }

    public string EmailAddress { get; private set; }

    public string HardwareId { get; private set; }

    public string UserId { get; private set; }

    public string SubscriptionId { get; private set; }

    public string SubscriptionRegion { get; private set; }

    /// <summary>True for a signed-in user with a company e-mail address.</summary>
    public bool IsInternal => EmailAddress?.EndsWith(InternalEmailDomain, StringComparison.OrdinalIgnoreCase) == true;

    public void ClearEmailAddress()
    {
        EmailAddress = null;
    }

    public void Update(string emailAddress, string userId, string hardwareId, string subscriptionId, string region)
    {
        EmailAddress = emailAddress;
        UserId = userId;
        HardwareId = hardwareId;
        SubscriptionId = subscriptionId;
        SubscriptionRegion = region;
    }

    private string GetOrCreateId(string settingName)
    {
        if (settings.Read(settingName, null) is string id && !string.IsNullOrEmpty(id))
        {
            return id;
        }

        id = Guid.NewGuid().ToString();
        settings.Write(settingName, id);
        return id;
    }
}
