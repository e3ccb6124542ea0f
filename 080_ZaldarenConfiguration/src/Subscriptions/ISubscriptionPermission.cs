/*
 * Pairs a subscription permission name with whether it is granted.
 */
namespace Zaldaren.Configuration.Subscriptions
{
	public interface ISubscriptionPermission
	{
		SubscriptionPermissionName Permission { get; }
		bool HasPermission { get; }
	}
}
