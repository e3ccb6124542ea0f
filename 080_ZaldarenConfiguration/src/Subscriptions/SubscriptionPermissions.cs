using Zaldaren.Configuration.Internal;

namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// Known <see cref="ISubscriptionPermission"/>s.
/// </summary>
public static class SubscriptionPermissions
{
    /// <summary>
    /// Gets the Localization <see cref="SubscriptionPermission"/>.
    /// </summary>
    public static readonly ISubscriptionPermission Localization =
        new SubscriptionPermission(SubscriptionPermissionName.UseLocalization);

    /// <summary>
    /// Gets the translate content <see cref="SubscriptionPermission"/>.
    /// </summary>
    public static readonly ISubscriptionPermission TranslateContent =
        new SubscriptionPermission(SubscriptionPermissionName.TranslateContent);

    /// <summary>
    /// Gets the manage reach content <see cref="SubscriptionPermission"/>.
    /// </summary>
    public static readonly ISubscriptionPermission ManageReachContent =
        new SubscriptionPermission(SubscriptionPermissionName.ManageReachContent);
}
