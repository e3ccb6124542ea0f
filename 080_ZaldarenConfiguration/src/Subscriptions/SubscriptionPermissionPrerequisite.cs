namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// <see cref="IFeaturePrerequisite{TMut}"/> implementation that specifies a <see cref="ISubscriptionPermission"/> must be met.
/// </summary>
internal sealed class SubscriptionPermissionPrerequisite : IFeaturePrerequisite<Dynamic>
{
    /// <summary>
    /// The <see cref="ISubscriptionPermission"/>.
    /// </summary>
    private readonly ISubscriptionPermission permission;

    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionPermissionPrerequisite"/> class.
    /// </summary>
    /// <param name="permission">The <see cref="ISubscriptionPermission"/>.</param>
    public SubscriptionPermissionPrerequisite(ISubscriptionPermission permission)
    {
        // The permission is read live on each IsMet call, so the result follows later permission
        // changes. The description formats the permission with its ToString.
        this.permission = permission;
    }

    /// <inheritdoc />
    public bool IsMet(IFeaturePrerequisiteCriteria criteria) => this.permission.HasPermission;

    /// <inheritdoc />
    public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria) =>
        $"Subscription permission '{this.permission}' is allowed ({this.IsMet(criteria).ToString().ToLower()})";
}
