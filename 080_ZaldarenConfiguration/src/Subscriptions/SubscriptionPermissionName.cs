/*
 * Subscription permission names, each tagged with an ApiString string such as use-localization.
 */
namespace Zaldaren.Configuration.Subscriptions
{
  public enum SubscriptionPermissionName
  {
    [ApiString("use-localization")]
    UseLocalization,

    [ApiString("translate-content")]
    TranslateContent,

    [ApiString("manage-reach-content")]
    ManageReachContent,
  }
}
