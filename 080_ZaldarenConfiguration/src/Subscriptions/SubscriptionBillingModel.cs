/*
 * Enums for localization billing results, credit systems and a credit status, with each member
 * tagged by an ApiString string. In the first two enums, Unknown is declared first with an empty
 * string, so it is the default value.
 */
namespace Zaldaren.Configuration.Subscriptions
{
  public enum LocalizationBillingResult
  {
    [ApiString("")]
    Unknown,

    [ApiString("credits")]
    Credits,

    [ApiString("legacy credits")]
    LegacyCredits,

    [ApiString("paid")]
    Paid
  }


  public enum LocalizationCreditSystem
  {
    [ApiString("")]
    Unknown,

    [ApiString("credits")]
    Credits,

    [ApiString("legacy credits")]
    LegacyCredits,

    [ApiString("subscription included units")]
    SubscriptionIncludedUnits,
  }

  public enum NovaCreditStatus
  {
    [ApiString("offline")]
    Offline,

    [ApiString("ok")]
    Ok,

    [ApiString("low")]
    Low,

    [ApiString("depleted")]
    Depleted,

    [ApiString("inactive")]
    Inactive,
  }
}
