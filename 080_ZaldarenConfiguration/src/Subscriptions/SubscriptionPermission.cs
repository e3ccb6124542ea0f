namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// A permission of the user's subscription; not granted until the subscription says so.
/// </summary>
internal sealed class SubscriptionPermission : ISubscriptionPermission
{
    public SubscriptionPermission(SubscriptionPermissionName permission)
    {
        Permission = permission;
    }

    public SubscriptionPermissionName Permission { get; }

    public bool HasPermission { get; internal set; }
}
