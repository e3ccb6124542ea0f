/*
 * Enums for a subscription feature's billing model, plan and status, with members tagged by
 * ApiString strings. Billing model and plan both start with None, mapped to an empty string, so
 * None is their default. SubscriptionFeatureStatus is a Flags enum of distinct powers of two, so
 * statuses can be combined and tested bitwise. The obsolete RemoteFeatureStatus is marked as an
 * error, so any use of it fails to compile.
 */
using System;
namespace Zaldaren.Configuration.Subscriptions
{
  public enum SubscriptionFeatureBillingModel
  {
    [ApiString("")]
    None,

    [ApiString("publish")]
    Publish,

    [ApiString("translation")]
    Translation,

    [ApiString("optional")]
    Optional,
  }

  public enum SubscriptionFeaturePlan
  {
    [ApiString("")]
    None,

    [ApiString("pro")]
    Pro,

    [ApiString("starter")]
    Starter,

    [ApiString("free")]
    Free,
  }

  [Flags]
  public enum SubscriptionFeatureStatus
  {
    [ApiString("active")]
    Active = 1,

    [ApiString("trial")]
    Trial = 2,

    [ApiString("trial_ended")]
    TrialEnded = 4,

    [ApiString("trial_disabled")]
    TrialDisabled = 8,

    [ApiString("inactive")]
    Inactive = 16,

    [ApiString("prohibited")]
    Prohibited = 32,

    [ApiString("flagged")]
    Flagged = 64,

    [ApiString("pro_ended")]
    ProEnded = 128,

    [ApiString("no_access")]
    NoAccess = 256,

    [ApiString("cancelled")]
    Cancelled = 512,

    [ApiString("paid")]
    Paid = 1024,

    /// <summary>
    /// All is 1 + 2 + … + 512 = 1023, every status bit below Paid, so All &amp; Paid is 0.
    /// </summary>
    All = Active | Trial | TrialEnded | TrialDisabled | Inactive | Prohibited | Flagged | ProEnded | NoAccess | Cancelled,

    /// <summary>
    /// AiAssistant is All without Prohibited: 1023 − 32 = 991.
    /// </summary>
    AiAssistant = Active | Trial | TrialEnded | TrialDisabled | Inactive | Flagged | ProEnded | NoAccess | Cancelled,
  }
}

namespace Zaldaren.Configuration
{
  /// <summary>
  /// RemoteFeatureStatus is deprecated, please use SubscriptionFeatureStatus instead.
  /// </summary>
  [Obsolete("RemoteFeatureStatus is deprecated, please use SubscriptionFeatureStatus instead.", true)]
  public enum RemoteFeatureStatus
  {
    /// <summary>
    /// These members count up from 0 and are not bit flags, unlike SubscriptionFeatureStatus.
    /// </summary>
    [ApiString("active")]
    Active,

    [ApiString("trial")]
    Trial,

    [ApiString("trial_ended")]
    TrialEnded,

    [ApiString("trial_disabled")]
    TrialDisabled,

    [ApiString("inactive")]
    Inactive,

    [ApiString("prohibited")]
    Prohibited,

    [ApiString("flagged")]
    Flagged,

    [ApiString("pro_ended")]
    ProEnded,
  }
}
