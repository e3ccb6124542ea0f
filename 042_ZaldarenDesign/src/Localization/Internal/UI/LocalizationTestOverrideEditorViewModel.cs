/*
 * Lets a user view and edit the localization test overrides kept in an override registry. Each
 * enum setting is offered as a list that starts with a "Not Set" entry, followed by the enum
 * members marked with ApiStringAttribute. The three bool settings share one True/False list, and
 * the term dates are plain nullable dates. The constructor builds all lists, then loads the stored
 * values, mapping each one to its matching entry or to "Not Set". SaveCommand writes every current
 * selection to the registry as one record; ClearCommand empties the registry and resets the view
 * to "Not Set".
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Zaldaren.Design.Localization.Internal.UI;

/// <summary>
/// A selectable option for a nullable enum or bool property.
/// Index 0 is always "Not Set" (null).
/// </summary>
public sealed class NullableItem<T>
{
    /// <summary>
    /// Null marks the "Not Set" entry; Save writes it to the registry as an unset override.
    /// </summary>
    public T? Value { get; }
    public string DisplayName { get; }

    public NullableItem(T? value, string displayName)
    {
        Value = value;
        DisplayName = displayName;
    }

    /// <summary>
    /// Returning DisplayName lets a control that falls back to ToString show the label.
    /// </summary>
    public override string ToString() => DisplayName;
}

/// <summary>
/// View model for the localization test override editor dialog.
/// </summary>
public sealed class LocalizationTestOverrideEditorViewModel : NotifyPropertyChangedSource
{
    private readonly ILocalizationTestOverrideRegistry registry;

    // Backing fields
    private NullableItem<SubscriptionFeatureStatus?> selectedStatus;
    private NullableItem<SubscriptionFeaturePlan?> selectedPlan;
    private NullableItem<SubscriptionFeatureBillingModel?> selectedBillingModel;
    private NullableItem<bool?> selectedUseLocalization;
    private NullableItem<bool?> selectedTranslateContent;
    /// <summary>
    /// Term dates have no option list; null stands for an unset date.
    /// </summary>
    private DateTime? termStart;
    private DateTime? termEnd;
    private NullableItem<NovaCreditStatus?> selectedNovaCreditStatus;
    private NullableItem<LocalizationCreditSystem?> selectedLocalizationCreditSystem;
    private NullableItem<LocalizationBillingResult?> selectedLocalizationPublishBillingResult;
    private NullableItem<bool?> selectedIsTeamAdmin;

    // Options lists
    public IReadOnlyList<NullableItem<SubscriptionFeatureStatus?>> StatusOptions { get; }
    public IReadOnlyList<NullableItem<SubscriptionFeaturePlan?>> PlanOptions { get; }
    public IReadOnlyList<NullableItem<SubscriptionFeatureBillingModel?>> BillingModelOptions { get; }
    public IReadOnlyList<NullableItem<NovaCreditStatus?>> NovaCreditStatusOptions { get; }
    public IReadOnlyList<NullableItem<LocalizationCreditSystem?>> LocalizationCreditSystemOptions { get; }
    public IReadOnlyList<NullableItem<LocalizationBillingResult?>> LocalizationPublishBillingResultOptions { get; }
    /// <summary>
    /// Shared by the use-localization, translate-content and team-admin selections; the "Not Set"
    /// entry sits at index 0, as in every other list.
    /// </summary>
    public IReadOnlyList<NullableItem<bool?>> BoolOptions { get; }

    public NullableItem<SubscriptionFeatureStatus?> SelectedStatus
    {
        get => selectedStatus;
        set => SetField(ref selectedStatus, value);
    }

    public NullableItem<SubscriptionFeaturePlan?> SelectedPlan
    {
        get => selectedPlan;
        set => SetField(ref selectedPlan, value);
    }

    public NullableItem<SubscriptionFeatureBillingModel?> SelectedBillingModel
    {
        get => selectedBillingModel;
        set => SetField(ref selectedBillingModel, value);
    }

    public NullableItem<bool?> SelectedUseLocalization
    {
        get => selectedUseLocalization;
        set => SetField(ref selectedUseLocalization, value);
    }

    public NullableItem<bool?> SelectedTranslateContent
    {
        get => selectedTranslateContent;
        set => SetField(ref selectedTranslateContent, value);
    }

    public DateTime? TermStart
    {
        get => termStart;
        set => SetField(ref termStart, value);
    }

    public DateTime? TermEnd
    {
        get => termEnd;
        set => SetField(ref termEnd, value);
    }

    public NullableItem<NovaCreditStatus?> SelectedNovaCreditStatus
    {
        get => selectedNovaCreditStatus;
        set => SetField(ref selectedNovaCreditStatus, value);
    }

    public NullableItem<LocalizationCreditSystem?> SelectedLocalizationCreditSystem
    {
        get => selectedLocalizationCreditSystem;
        set => SetField(ref selectedLocalizationCreditSystem, value);
    }

    public NullableItem<LocalizationBillingResult?> SelectedLocalizationPublishBillingResult
    {
        get => selectedLocalizationPublishBillingResult;
        set => SetField(ref selectedLocalizationPublishBillingResult, value);
    }

    public NullableItem<bool?> SelectedIsTeamAdmin
    {
        get => selectedIsTeamAdmin;
        set => SetField(ref selectedIsTeamAdmin, value);
    }

    // Commands
    public ICommand SaveCommand { get; }
    public ICommand ClearCommand { get; }

    /// <summary>
    /// Offers every value the test overrides can take (each list with "Not Set" first) and shows
    /// the overrides stored in the registry.
    /// </summary>
    public LocalizationTestOverrideEditorViewModel(ILocalizationTestOverrideRegistry registry)
    {
        // The option lists must exist before LoadFromRegistry runs, since the lookups search them
        // and fall back to their first entry.
        this.registry = registry;
        StatusOptions = BuildEnumOptions<SubscriptionFeatureStatus>();
        PlanOptions = BuildEnumOptions<SubscriptionFeaturePlan>();
        BillingModelOptions = BuildEnumOptions<SubscriptionFeatureBillingModel>();
        NovaCreditStatusOptions = BuildEnumOptions<NovaCreditStatus>();
        LocalizationCreditSystemOptions = BuildEnumOptions<LocalizationCreditSystem>();
        LocalizationPublishBillingResultOptions = BuildEnumOptions<LocalizationBillingResult>();
        BoolOptions = new List<NullableItem<bool?>>
        {
            new(null, "Not Set"),
            new(true, "True"),
            new(false, "False")
        };
        SaveCommand = new Zaldaren.Wpf.Command(Save);
        ClearCommand = new Zaldaren.Wpf.Command(Clear);
        // Starts from the stored overrides, so reopening the dialog shows what was saved.
        LoadFromRegistry();
    }

    /// <summary>
    /// Builds a full snapshot from every field. A null selection and a "Not Set" entry both become
    /// null, so every field is written, whether set or not.
    /// </summary>
    private void Save()
    {
        var data = new LocalizationTestOverrideData
        {
            Status = selectedStatus?.Value,
            Plan = selectedPlan?.Value,
            BillingModel = selectedBillingModel?.Value,
            UseLocalizationPermission = selectedUseLocalization?.Value,
            TranslateContentPermission = selectedTranslateContent?.Value,
            TermStart = termStart,
            TermEnd = termEnd,
            NovaCreditStatus = selectedNovaCreditStatus?.Value,
            LocalizationCreditSystem = selectedLocalizationCreditSystem?.Value,
            LocalizationPublishBillingResult = selectedLocalizationPublishBillingResult?.Value,
            IsTeamAdmin = selectedIsTeamAdmin?.Value
        };

        registry.Write(data);
    }

    private void Clear()
    {
        // The registry is cleared first; the resets below only change what the dialog shows and
        // write nothing back.
        registry.Clear();

        // Reset all selections to "Not Set" (null values)
        SelectedStatus = StatusOptions[0];
        SelectedPlan = PlanOptions[0];
        SelectedBillingModel = BillingModelOptions[0];
        SelectedUseLocalization = BoolOptions[0];
        SelectedTranslateContent = BoolOptions[0];
        // Dates have no "Not Set" entry, so they are cleared to null directly.
        TermStart = null;
        TermEnd = null;
        SelectedNovaCreditStatus = NovaCreditStatusOptions[0];
        SelectedLocalizationCreditSystem = LocalizationCreditSystemOptions[0];
        SelectedLocalizationPublishBillingResult = LocalizationPublishBillingResultOptions[0];
        SelectedIsTeamAdmin = BoolOptions[0];
    }

    private void LoadFromRegistry()
    {
        // A null record leaves every lookup below with a null value, which selects "Not Set"
        // throughout.
        var data = registry.Read();

        SelectedStatus = FindEnumOption(StatusOptions, data?.Status);
        SelectedPlan = FindEnumOption(PlanOptions, data?.Plan);
        SelectedBillingModel = FindEnumOption(BillingModelOptions, data?.BillingModel);
        // With a null stored value the comparison matches the "Not Set" entry, whose Value is
        // null; the fallback to index 0 only matters if no entry matches.
        SelectedUseLocalization = BoolOptions.FirstOrDefault(b => b.Value == data?.UseLocalizationPermission) ?? BoolOptions[0];
        SelectedTranslateContent = BoolOptions.FirstOrDefault(b => b.Value == data?.TranslateContentPermission) ?? BoolOptions[0];
        TermStart = data?.TermStart;
        TermEnd = data?.TermEnd;
        SelectedNovaCreditStatus = FindEnumOption(NovaCreditStatusOptions, data?.NovaCreditStatus);
        SelectedLocalizationCreditSystem = FindEnumOption(LocalizationCreditSystemOptions, data?.LocalizationCreditSystem);
        SelectedLocalizationPublishBillingResult = FindEnumOption(LocalizationPublishBillingResultOptions, data?.LocalizationPublishBillingResult);
        SelectedIsTeamAdmin = BoolOptions.FirstOrDefault(b => b.Value == data?.IsTeamAdmin) ?? BoolOptions[0];
    }

    /// <summary>
    /// Passing explicit values lists just those. With none passed, only members that carry
    /// ApiStringAttribute are offered, so an enum with members A (attributed) and B (not) gives
    /// [Not Set, A].
    /// </summary>
    private static IReadOnlyList<NullableItem<TEnum?>> BuildEnumOptions<TEnum>(params TEnum[] values)
        where TEnum : struct, Enum
    {
        var options = new List<NullableItem<TEnum?>>
        {
            new(null, "Not Set")
        };

        var effectiveValues = values.Length > 0
            ? values
            : Enum.GetValues(typeof(TEnum))
                .Cast<TEnum>()
                .Where(v =>
                {
                    // Looks up the member's field by its name to read its attributes; a null field
                    // excludes the member.
                    var field = typeof(TEnum).GetField(v.ToString());
                    if (field == null)
                    {
                        return false;
                    }

                    // Attributes are read without inheritance; any ApiStringAttribute present
                    // includes the member.
                    return field.GetCustomAttributes(typeof(ApiStringAttribute), false).Length > 0;
                })
                .ToArray();

        // The label is the member name as returned by ToString.
        options.AddRange(effectiveValues.Select(v => new NullableItem<TEnum?>(v, v.ToString())));
        return options;
    }

    /// <summary>
    /// Matches by value with the default comparer. A stored value missing from the list, such as a
    /// member without ApiStringAttribute, selects "Not Set", so a later Save writes null for it.
    /// </summary>
    private static NullableItem<TEnum?> FindEnumOption<TEnum>(
        IReadOnlyList<NullableItem<TEnum?>> options,
        TEnum? value)
        where TEnum : struct, Enum
    {
        // Find the matching option, falling back to "Not Set" at index 0
        return options.FirstOrDefault(o => EqualityComparer<TEnum?>.Default.Equals(o.Value, value)) ?? options[0];
    }
}
