using Zaldaren.Configuration.Subscriptions;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.BillingDecision;

/// <summary>
/// One source and target language pair with its
/// <c>Zaldaren.Configuration.Subscriptions.LocalizationBillingResult</c>.
/// </summary>
[MessagePackObject(true)]
public record PublishBillingDecision(
    string SourceLanguageTag,
    string TargetLanguageTag,
    LocalizationBillingResult BillingResult);
