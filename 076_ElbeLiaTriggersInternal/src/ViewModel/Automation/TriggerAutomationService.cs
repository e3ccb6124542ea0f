/*
 * Lets outside callers drive the trigger wizard: it opens create or edit wizards, reports the open
 * wizard's state, applies update payloads to that wizard's trigger, and closes the wizard by
 * setting its DialogResult. It also selects and deletes triggers. The wizard window becomes
 * visible to these methods only after SetActiveWizard registers it, and ClearActiveWizard releases
 * it. Each method that touches the wizard first checks that the registered window is still visible
 * and that neither of two named editor dialogs is showing over it. Failures return false with a
 * short snake_case code in failureCode; on success that code stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Design.Properties;
using ElbeLia.Triggers.Automation;
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using Zaldaren.Undo;
using System.Globalization;
using System.Windows.Forms;

namespace ElbeLia.Triggers.Internal.ViewModel.Automation;

internal sealed class TriggerAutomationService : ITriggerAutomationService, ITriggerWizardAutomationState
{
    private readonly ITriggerWizardLauncher triggerWizardLauncher;
    private readonly ITriggerWrapperFactory triggerWrapperFactory;
    private readonly ISelection selection;
    private readonly ITriggerOperations triggerOperations;
    private readonly ActionInitializer actionInitializer;
    /// <summary>
    /// Set by SetActiveWizard and reset to null by ClearActiveWizard. Null means no wizard is
    /// registered; a registered but hidden window also counts as not open.
    /// </summary>
    private TriggerWizard? activeWizard;
    /// <summary>
    /// Stored together with activeWizard and only read back as its name in GetWizardSnapshot. It
    /// keeps its last value after the wizard is cleared.
    /// </summary>
    private EditingMode activeEditingMode;

    public TriggerAutomationService(
        ITriggerWizardLauncher triggerWizardLauncher,
        ITriggerWrapperFactory triggerWrapperFactory,
        ISelection selection,
        ITriggerOperations triggerOperations,
        ActionInitializer actionInitializer)
    {
        this.triggerWizardLauncher = triggerWizardLauncher;
        this.triggerWrapperFactory = triggerWrapperFactory;
        this.selection = selection;
        this.triggerOperations = triggerOperations;
        this.actionInitializer = actionInitializer;
    }

    /// <summary>
    /// Only asks the launcher to open the window. activeWizard is not set here, so
    /// GetWizardSnapshot sees the new wizard only once SetActiveWizard has been called for it.
    /// </summary>
    public void OpenCreateWizard()
    {
        triggerWizardLauncher.LaunchCreate();
    }

    public bool OpenEditWizard(ITriggerBase? trigger, out string failureCode)
    {
        // An out parameter must be assigned on every path; null here means success.
        failureCode = null!;

        if (trigger is null)
        {
            failureCode = "trigger_not_found";
            return false;
        }

        // A true result means the launch was requested. It does not mean a wizard is already
        // registered or visible.
        triggerWizardLauncher.LaunchEdit(trigger);
        return true;
    }

    public TriggerWizardAutomationInfo GetWizardSnapshot()
    {
        // A closed or hidden wizard yields empty arrays rather than nulls, so callers can
        // enumerate Lines and ValidationMessages without checking. Title and the other fields keep
        // their defaults.
        if (!IsActiveWizardOpen())
        {
            return new TriggerWizardAutomationInfo
            {
                WizardOpen = false,
                Lines = Array.Empty<string>(),
                ValidationMessages = Array.Empty<string>(),
            };
        }

        var hasNestedModal = HasNestedModalOpen(out var nestedModalTypeName);
        // DataContext may not be a TriggerWizardViewModel. In that case viewModel is null and the
        // lines and messages below fall back to empty arrays.
        var viewModel = activeWizard!.DataContext as TriggerWizardViewModel;

        return new TriggerWizardAutomationInfo
        {
            WizardOpen = true,
            Title = activeWizard.Title ?? viewModel?.Title ?? string.Empty,
            EditingModeName = activeEditingMode.ToString(),
            NestedModalOpen = hasNestedModal,
            NestedModalTypeName = nestedModalTypeName ?? string.Empty,
            Lines = viewModel?.GetAutomationLines() ?? Array.Empty<string>(),
            ValidationMessages = viewModel?.GetAutomationValidationMessages() ?? Array.Empty<string>(),
        };
    }

    public bool UpdateWizard(TriggerWizardAutomationUpdate? update, out string failureCode)
    {
        failureCode = null!;

        // The wizard check comes before the payload check, so a null update with no open wizard
        // reports trigger_wizard_not_open rather than missing_payload.
        if (!TryGetActiveWizardViewModel(out var viewModel, out failureCode))
        {
            return false;
        }

        if (update is null)
        {
            failureCode = "missing_payload";
            return false;
        }

        // Updates are refused while the JavaScript or xAPI editor dialog is open over the wizard.
        if (HasNestedModalOpen(out _))
        {
            failureCode = "nested_modal_unsupported";
            return false;
        }

        // Every step below edits this same trigger object in place.
        var trigger = viewModel.AutomationTrigger;

        // The steps run in a fixed order: action, event, data, conditions. The action goes first
        // so that when it changes, actionInitializer.Initialize runs before any Data values are
        // written. The method stops at the first failure, and changes made by earlier steps stay
        // on the trigger.
        if (!TryApplyAction(trigger, update.ActionName, out failureCode))
        {
            return false;
        }

        if (!TryApplyEvent(trigger, update.EventName, out failureCode))
        {
            return false;
        }

        if (!TryApplyData(trigger, update, out failureCode))
        {
            return false;
        }

        if (!TryApplyConditions(trigger, update, out failureCode))
        {
            return false;
        }

        // Rebuilds the view model's line list, so the next GetWizardSnapshot reflects the changes
        // just applied.
        viewModel.RefreshAutomationLines();
        return true;
    }

    public bool CommitWizard(out string failureCode)
    {
        failureCode = null!;

        if (!IsActiveWizardOpen())
        {
            failureCode = "trigger_wizard_not_open";
            return false;
        }

        if (HasNestedModalOpen(out _))
        {
            failureCode = "nested_modal_unsupported";
            return false;
        }

        try
        {
            // Setting DialogResult asks WPF to close the window. If the window was not shown as a
            // dialog, WPF throws InvalidOperationException, which the catch below turns into
            // trigger_wizard_commit_failed.
            activeWizard!.DialogResult = true;

            // If the window is still visible after the close request, closing was cancelled. This
            // outcome is reported as a validation failure.
            if (IsActiveWizardOpen())
            {
                failureCode = "trigger_wizard_validation_failed";
                return false;
            }

            return true;
        }
        catch (Exception)
        {
            failureCode = "trigger_wizard_commit_failed";
            return false;
        }
    }

    /// <summary>
    /// Both a closed wizard and a DataContext of the wrong type produce the same
    /// trigger_wizard_not_open code.
    /// </summary>
    private bool TryGetActiveWizardViewModel(out TriggerWizardViewModel viewModel, out string failureCode)
    {
        viewModel = null!;
        failureCode = null!;

        if (!IsActiveWizardOpen())
        {
            failureCode = "trigger_wizard_not_open";
            return false;
        }

        viewModel = activeWizard!.DataContext as TriggerWizardViewModel;

        if (viewModel is null)
        {
            failureCode = "trigger_wizard_not_open";
            return false;
        }

        return true;
    }

    /// <summary>
    /// A null or blank action name leaves the trigger's action unchanged and counts as success.
    /// </summary>
    private bool TryApplyAction(ITrigger trigger, string? actionName, out string failureCode)
    {
        failureCode = null!;

        if (string.IsNullOrWhiteSpace(actionName))
        {
            return true;
        }

        // Parsing ignores case and surrounding spaces. Enum.TryParse also accepts numeric strings,
        // so "3" parses even when no member has that value; the supported-actions check below then
        // rejects it.
        if (!Enum.TryParse(actionName.Trim(), true, out Zaldaren.Design.Triggers.Action action))
        {
            failureCode = "action_unknown";
            return false;
        }

        // All returns true on an empty list, so a trigger with no supported actions rejects every
        // action name.
        if (trigger.SupportedActions().All(supported => supported.Action != action))
        {
            failureCode = "action_not_supported";
            return false;
        }

        // Initialize runs only when the action actually changes. Resending the current action
        // leaves the trigger's other data untouched.
        if (trigger.Action != action)
        {
            trigger.Action = action;
            actionInitializer.Initialize(trigger, null!);
        }

        return true;
    }

    /// <summary>
    /// A blank event name is skipped. Otherwise the trimmed name must be accepted by the trigger's
    /// WrapperOwner before it is stored.
    /// </summary>
    private static bool TryApplyEvent(ITrigger trigger, string? eventName, out string failureCode)
    {
        failureCode = null!;

        if (string.IsNullOrWhiteSpace(eventName))
        {
            return true;
        }

        eventName = eventName.Trim();

        if (!trigger.WrapperOwner.SupportsEvent(eventName))
        {
            failureCode = "event_not_supported";
            return false;
        }

        trigger.OnStringEvent = eventName;
        return true;
    }

    private static bool TryApplyData(ITrigger trigger, TriggerWizardAutomationUpdate update, out string failureCode)
    {
        failureCode = null!;

        // A blank TriggerName is ignored, so the name cannot be cleared through this path. A
        // non-blank name is stored without trimming.
        if (!string.IsNullOrWhiteSpace(update.TriggerName))
        {
            trigger.TriggerName = update.TriggerName;
        }

        if (update.Enabled.HasValue)
        {
            trigger.Enabled = update.Enabled.Value;
        }

        if (update.Data is null)
        {
            return true;
        }

        // Entries are applied in the dictionary's enumeration order. The loop stops at the first
        // bad entry, and entries already applied stay set.
        foreach (var entry in update.Data)
        {
            if (!TryApplyDataEntry(trigger, entry.Key, entry.Value, out failureCode))
            {
                return false;
            }
        }

        return true;
    }

    private static bool TryApplyDataEntry(ITrigger trigger, string key, string value, out string failureCode)
    {
        failureCode = null!;

        // Keys are trimmed and lower-cased with the invariant culture. For example, "
        // JumpToSlideGuid " matches "jumptoslideguid". A null key becomes an empty string and
        // falls through to the default case.
        switch ((key ?? string.Empty).Trim().ToLowerInvariant())
        {
            case "actionsubtype":
                return TrySetEnum<ActionSubType>(value, "action_subtype_unknown", parsed => trigger.ActionSubType = parsed, out failureCode);
            // Both spellings set the same JumpToSlideGuid property.
            case "jumposlideguid":
            case "jumptoslideguid":
                return TrySetGuid(value, "jump_to_slide_guid_invalid", parsed => trigger.JumpToSlideGuid = parsed, out failureCode);
            case "lightboxslideguid":
                return TrySetGuid(value, "lightbox_slide_guid_invalid", parsed => trigger.LightBoxSlideGuid = parsed, out failureCode);
            case "printslideguid":
                return TrySetGuid(value, "print_slide_guid_invalid", parsed => trigger.PrintSlideGuid = parsed, out failureCode);
            case "jumptosceneguid":
                return TrySetGuid(value, "jump_to_scene_guid_invalid", parsed => trigger.JumpToSceneGuid = parsed, out failureCode);
            case "showsubslideguid":
                return TrySetGuid(value, "show_layer_guid_invalid", parsed => trigger.ShowSubSlideGuid = parsed, out failureCode);
            case "hidesubslideguid":
                return TrySetGuid(value, "hide_layer_guid_invalid", parsed => trigger.HideSubSlideGuid = parsed, out failureCode);
            case "moveshapeguid":
                return TrySetGuid(value, "move_shape_guid_invalid", parsed => trigger.MoveShapeGuid = parsed, out failureCode);
            case "animationguid":
                return TrySetGuid(value, "animation_guid_invalid", parsed => trigger.AnimationGuid = parsed, out failureCode);
            case "setshapestateguid":
                return TrySetGuid(value, "set_shape_state_guid_invalid", parsed => trigger.SetShapeStateGuid = parsed, out failureCode);
            // Plain string fields take the value as given, with no validation. A null value is
            // stored as an empty string.
            case "setshapestatename":
                trigger.SetShapeStateName = value ?? string.Empty;
                return true;
            case "statename":
                trigger.StateName = value ?? string.Empty;
                return true;
            case "motionpathguid":
                return TrySetGuid(value, "motion_path_guid_invalid", parsed => trigger.MotionPathGuid = parsed, out failureCode);
            case "playsoundguid":
                return TrySetGuid(value, "play_sound_guid_invalid", parsed => trigger.PlaySoundGuid = parsed, out failureCode);
            case "pausesoundguid":
                return TrySetGuid(value, "pause_sound_guid_invalid", parsed => trigger.PauseSoundGuid = parsed, out failureCode);
            case "stopsoundguid":
                return TrySetGuid(value, "stop_sound_guid_invalid", parsed => trigger.StopSoundGuid = parsed, out failureCode);
            case "playvideoguid":
                return TrySetGuid(value, "play_video_guid_invalid", parsed => trigger.PlayVideoGuid = parsed, out failureCode);
            case "pausevideoguid":
                return TrySetGuid(value, "pause_video_guid_invalid", parsed => trigger.PauseVideoGuid = parsed, out failureCode);
            case "stopvideoguid":
                return TrySetGuid(value, "stop_video_guid_invalid", parsed => trigger.StopVideoGuid = parsed, out failureCode);
            case "pausetimelineguid":
                return TrySetGuid(value, "pause_timeline_guid_invalid", parsed => trigger.PauseTimelineGuid = parsed, out failureCode);
            case "resumetimelineguid":
                return TrySetGuid(value, "resume_timeline_guid_invalid", parsed => trigger.ResumeTimelineGuid = parsed, out failureCode);
            case "submitinteractionguid":
                return TrySetGuid(value, "submit_interaction_guid_invalid", parsed => trigger.SubmitInteractionGuid = parsed, out failureCode);
            case "customactionguid":
                return TrySetGuid(value, "custom_action_guid_invalid", parsed => trigger.CustomActionGuid = parsed, out failureCode);
            case "customactionname":
                trigger.CustomActionName = value ?? string.Empty;
                return true;
            case "customactionbooldata":
                return TrySetBool(value, "custom_action_bool_invalid", parsed => trigger.CustomActionBoolData = parsed, out failureCode);
            case "open":
                trigger.Open = value ?? string.Empty;
                return true;
            case "email":
                trigger.Email = value ?? string.Empty;
                return true;
            case "javascript":
                // The JavaScript text is written to the legacy trigger's Data object, not to a
                // property of the trigger itself.
                trigger.LegacyTrigger.Data.JavaScript = value ?? string.Empty;
                return true;
            case "onkeypressdata":
                // The value is parsed as a Windows Forms Keys member name, ignoring case, so
                // "enter" becomes Keys.Enter.
                return TrySetEnum<Keys>(value, "key_press_unknown", parsed => trigger.OnKeyPressData = parsed, out failureCode);
            case "variableguid":
                return TrySetGuid(value, "variable_guid_invalid", parsed => trigger.VariableGuid = parsed, out failureCode);
            case "variable1guid":
                return TrySetGuid(value, "variable1_guid_invalid", parsed => trigger.Variable1Guid = parsed, out failureCode);
            case "variablechangeguid":
                return TrySetGuid(value, "variable_change_guid_invalid", parsed => trigger.VariableChangeGuid = parsed, out failureCode);
            case "boolvalue":
                return TrySetBool(value, "bool_value_invalid", parsed => trigger.BoolValue = parsed, out failureCode);
            // Both keys write the same StringValue property.
            case "variablevalue1":
            case "stringvalue":
                trigger.StringValue = value ?? string.Empty;
                return true;
            case "doublevalue":
                return TrySetDouble(value, "double_value_invalid", parsed => trigger.DoubleValue = parsed, out failureCode);
            case "variableoperator":
                return TrySetEnum<Operators>(value, "variable_operator_unknown", parsed => trigger.VariableOperator = parsed, out failureCode);
            case "setstateoperator":
                return TrySetEnum<StateOperators>(value, "set_state_operator_unknown", parsed => trigger.SetStateOperator = parsed, out failureCode);
            case "randommin":
                return TrySetInt(value, "random_min_invalid", parsed => trigger.RandomMin = parsed, out failureCode);
            case "randommax":
                return TrySetInt(value, "random_max_invalid", parsed => trigger.RandomMax = parsed, out failureCode);
            case "positivecompletionstatus":
                return TrySetBool(value, "positive_completion_status_invalid", parsed => trigger.PositiveCompletionStatus = parsed, out failureCode);
            case "xapistatementverb":
                return TrySetEnum<XApiVerb>(value, "xapi_verb_unknown", parsed => trigger.XApiStatementVerb = parsed, out failureCode);
            case "xapistatementtype":
                return TrySetEnum<XApiStatementType>(value, "xapi_statement_type_unknown", parsed => trigger.XApiStatementType = parsed, out failureCode);
            case "xapitargettype":
                return TrySetEnum<XApiTargetType>(value, "xapi_target_type_unknown", parsed => trigger.XApiTargetType = parsed, out failureCode);
            case "xapistatementtargetguid":
                return TrySetGuid(value, "xapi_target_guid_invalid", parsed => trigger.XApiStatementTargetGuid = parsed, out failureCode);
            case "xapistatementcustomtarget":
                trigger.XApiStatementCustomTarget = value ?? string.Empty;
                return true;
            case "xapiadvancedjson":
                trigger.XApiAdvancedJson = value ?? string.Empty;
                return true;
            case "xapiadvanceddisplayname":
                trigger.XApiAdvancedDisplayName = value ?? string.Empty;
                return true;
            case "emphasizeshapeguid":
                return TrySetGuid(value, "emphasize_shape_guid_invalid", parsed => trigger.EmphasizeShapeGuid = parsed, out failureCode);
            case "emphasisanimationguid":
                return TrySetGuid(value, "emphasis_animation_guid_invalid", parsed => trigger.EmphasisAnimationGuid = parsed, out failureCode);
            case "setfocusshapeguid":
                return TrySetGuid(value, "set_focus_shape_guid_invalid", parsed => trigger.SetFocusShapeGuid = parsed, out failureCode);
            // Any key not listed here fails the whole update at this entry.
            default:
                failureCode = "trigger_data_key_unknown";
                return false;
        }
    }

    private static bool TryApplyConditions(ITrigger trigger, TriggerWizardAutomationUpdate update, out string failureCode)
    {
        failureCode = null!;

        // Clearing happens before the empty-list check. ReplaceConditions with no conditions
        // therefore leaves the trigger with an empty condition list. The cast to IThreadSafeList
        // is what makes Clear available.
        if (update.ReplaceConditions)
        {
            ((IThreadSafeList<ITriggerConditionItem>)trigger.LegacyTrigger.Conditions).Clear();
        }

        if (update.Conditions is null || update.Conditions.Count == 0)
        {
            return true;
        }

        // Conditions are appended in payload order. On failure, the conditions already appended
        // stay, and a cleared list stays cleared.
        foreach (var conditionUpdate in update.Conditions)
        {
            if (!TryCreateCondition(trigger, conditionUpdate, out failureCode))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A null condition entry fails with condition_invalid.
    /// </summary>
    private static bool TryCreateCondition(ITrigger trigger, TriggerConditionAutomationUpdate? update, out string failureCode)
    {
        failureCode = null!;

        if (update is null)
        {
            failureCode = "condition_invalid";
            return false;
        }

        // All four enums are parsed before anything is added, so a bad condition adds nothing. The
        // short-circuiting || leaves the failureCode from the first failing parse. DataTypeName
        // and OperatorName are required; a blank AndOr defaults to And and a blank shape-state
        // operator defaults to Equality.
        if (!TryParseEnum(update.DataTypeName, "condition_data_type_unknown", out TriggerConditionDataType dataType, out failureCode)
            || !TryParseEnum(update.OperatorName, "condition_operator_unknown", out Operators conditionOperator, out failureCode)
            || !TryParseOptionalEnum(update.AndOrName, TriggerANDOR.And, "condition_andor_unknown", out TriggerANDOR andOr, out failureCode)
            || !TryParseOptionalEnum(update.ShapeStateOperatorName, Operators.Equality, "condition_shape_state_operator_unknown", out Operators shapeStateOperator, out failureCode))
        {
            return false;
        }

        // AddCondition creates the condition and passes it to this callback to fill in.
        trigger.LegacyTrigger.Conditions.AddCondition(condition =>
        {
            condition.TriggerConditionDataType = dataType;
            condition._Operator = conditionOperator;
            condition.ShapeStateOperator = shapeStateOperator;
            condition.AndOr = andOr;
            // GUIDs are copied as given. Null strings become empty strings.
            condition.ShapeGuid = update.ShapeGuid;
            condition.VariableGuid = update.VariableGuid;
            condition.Variable2Guid = update.Variable2Guid;
            condition.Value1 = update.Value1 ?? string.Empty;
            condition.Value2 = update.Value2 ?? string.Empty;
            condition.BoolValue = update.BoolValue ?? string.Empty;
            condition.ShapeStateName = update.ShapeStateName ?? string.Empty;
        });

        return true;
    }

    /// <summary>
    /// The TrySet helpers call the setter only after a successful parse, so a bad value leaves the
    /// trigger property unchanged.
    /// </summary>
    private static bool TrySetGuid(string value, string invalidFailureCode, Action<Guid> setValue, out string failureCode)
    {
        if (!TryParseGuid(value, invalidFailureCode, out var parsed, out failureCode))
        {
            return false;
        }

        setValue(parsed);
        return true;
    }

    private static bool TrySetEnum<T>(string value, string invalidFailureCode, Action<T> setValue, out string failureCode) where T : struct
    {
        if (!TryParseEnum<T>(value, invalidFailureCode, out var parsed, out failureCode))
        {
            return false;
        }

        setValue(parsed);
        return true;
    }

    private static bool TrySetBool(string value, string invalidFailureCode, Action<bool> setValue, out string failureCode)
    {
        if (!TryParseBool(value, invalidFailureCode, out var parsed, out failureCode))
        {
            return false;
        }

        setValue(parsed);
        return true;
    }

    /// <summary>
    /// Uses the invariant culture. NumberStyles.Integer allows surrounding whitespace and a leading
    /// sign but not group separators, so "-5" parses and "1,000" fails.
    /// </summary>
    private static bool TrySetInt(string value, string invalidFailureCode, Action<int> setValue, out string failureCode)
    {
        if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsed))
        {
            failureCode = invalidFailureCode;
            return false;
        }

        failureCode = null!;
        setValue(parsed);
        return true;
    }

    /// <summary>
    /// NumberStyles.Float with the invariant culture accepts a decimal point and an exponent but
    /// not group separators. For example, "1.5" gives 1.5, "2e3" gives 2000, and "1,5" fails.
    /// </summary>
    private static bool TrySetDouble(string value, string invalidFailureCode, Action<double> setValue, out string failureCode)
    {
        if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed))
        {
            failureCode = invalidFailureCode;
            return false;
        }

        failureCode = null!;
        setValue(parsed);
        return true;
    }

    /// <summary>
    /// Guid.TryParse accepts the standard GUID formats, with or without braces, hyphens or
    /// parentheses. A null or empty value fails.
    /// </summary>
    private static bool TryParseGuid(string value, string invalidFailureCode, out Guid parsed, out string failureCode)
    {
        if (!Guid.TryParse(value, out parsed))
        {
            failureCode = invalidFailureCode;
            return false;
        }

        failureCode = null!;
        return true;
    }

    /// <summary>
    /// Rejects blank input, then parses the trimmed value ignoring case. On failure, parsed is left
    /// at default(T).
    /// </summary>
    private static bool TryParseEnum<T>(string value, string invalidFailureCode, out T parsed, out string failureCode) where T : struct
    {
        parsed = default;

        if (string.IsNullOrWhiteSpace(value) || !Enum.TryParse(value.Trim(), true, out parsed))
        {
            failureCode = invalidFailureCode;
            return false;
        }

        failureCode = null!;
        return true;
    }

    /// <summary>
    /// A blank value is not an error here; it yields defaultValue. Any other value must parse as in
    /// TryParseEnum.
    /// </summary>
    private static bool TryParseOptionalEnum<T>(string value, T defaultValue, string invalidFailureCode, out T parsed, out string failureCode) where T : struct
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            parsed = defaultValue;
            failureCode = null!;
            return true;
        }

        return TryParseEnum(value, invalidFailureCode, out parsed, out failureCode);
    }

    /// <summary>
    /// bool.TryParse accepts only "true" or "false", in any case and with surrounding whitespace.
    /// "1" and "yes" fail.
    /// </summary>
    private static bool TryParseBool(string value, string invalidFailureCode, out bool parsed, out string failureCode)
    {
        if (!bool.TryParse(value, out parsed))
        {
            failureCode = invalidFailureCode;
            return false;
        }

        failureCode = null!;
        return true;
    }

    /// <summary>
    /// Unlike CommitWizard, this does not check afterwards whether the window actually closed.
    /// </summary>
    public bool CancelWizard(out string failureCode)
    {
        failureCode = null!;

        if (!IsActiveWizardOpen())
        {
            failureCode = "trigger_wizard_not_open";
            return false;
        }

        if (HasNestedModalOpen(out _))
        {
            failureCode = "nested_modal_unsupported";
            return false;
        }

        try
        {
            // DialogResult false asks the dialog to close without committing. The exception that
            // WPF throws for a window not shown as a dialog becomes trigger_wizard_cancel_failed.
            activeWizard!.DialogResult = false;
            return true;
        }
        catch (Exception)
        {
            failureCode = "trigger_wizard_cancel_failed";
            return false;
        }
    }

    public bool SelectTrigger(ITriggerBase? trigger, out string failureCode)
    {
        failureCode = null!;

        if (trigger is null)
        {
            failureCode = "trigger_not_found";
            return false;
        }

        try
        {
            // Wraps the trigger through the factory, passing a callback that returns null and
            // three null arguments. The wrapper replaces the current selection.
            selection.CurrentTrigger = triggerWrapperFactory.Create(trigger, _ => null!, null, null, null);
            return true;
        }
        catch (Exception)
        {
            failureCode = "trigger_select_failed";
            return false;
        }
    }

    public bool DeleteTrigger(ITriggerBase? trigger, out string failureCode)
    {
        failureCode = null!;

        if (trigger is null)
        {
            failureCode = "trigger_not_found";
            return false;
        }

        // Only user triggers can be deleted here. Any other TriggerType fails without changing
        // anything.
        if (trigger.TriggerType != TriggerType.User)
        {
            failureCode = "trigger_delete_unsupported";
            return false;
        }

        try
        {
            // Both scopes end when the block exits, including the early return inside it. The undo
            // group is disposed first, then the update scope.
            using (triggerOperations.BeginUpdate())
            using (var undoGroup = trigger.UndoManager?.BeginUndoGrouping(Resources.DeleteTriggerTransactionName, null))
            {
                if (trigger.Owner is ITriggerCollection triggers)
                {
                    // The collection is registered with the undo group before it is changed. The
                    // steps then run in order: the trigger's own pre-delete hook, removal from the
                    // collection, notifying the project, and clearing the selection.
                    undoGroup?.Add(triggers);
                    trigger.BeforeDeleteTrigger();
                    triggers.Remove(trigger);
                    trigger.Project?.NotifyTriggerRemoved(trigger);
                    selection.Clear();
                    return true;
                }
            }

            // Reached when the trigger's owner is not an ITriggerCollection. Nothing has been
            // removed in this case.
            failureCode = "trigger_delete_failed";
            return false;
        }
        catch (Exception)
        {
            failureCode = "trigger_delete_failed";
            return false;
        }
    }

    /// <summary>
    /// Scans every application window except the registered wizard and any hidden window. It
    /// matches the two editor dialogs by exact type name, returns true on the first match, and
    /// reports that match's name.
    /// </summary>
    public bool HasNestedModalOpen(out string? nestedModalTypeName)
    {
        nestedModalTypeName = null;

        // With no current WPF application there are no windows to scan, so no nested modal is
        // reported.
        if (System.Windows.Application.Current?.Windows is null)
        {
            return false;
        }

        foreach (Window window in System.Windows.Application.Current.Windows)
        {
            if (window == activeWizard || !window.IsVisible)
            {
                continue;
            }

            var typeName = window.GetType().Name;

            if (string.Equals(typeName, "JavaScriptEditorDialog", StringComparison.Ordinal)
                || string.Equals(typeName, "XApiAdvancedEditorDialog", StringComparison.Ordinal))
            {
                nestedModalTypeName = typeName;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the GUIDs of all currently selected triggers. Any exception while reading the
    /// selection yields an empty list instead.
    /// </summary>
    public IReadOnlyList<Guid> GetSelectedTriggerGuids()
    {
        try
        {
            return selection.CurrentTriggers
                .Select(trigger => trigger.Guid)
                .ToList();
        }
        catch (Exception)
        {
            return Array.Empty<Guid>();
        }
    }

    /// <summary>
    /// Replaces any wizard registered earlier. The editing mode is stored with it for
    /// GetWizardSnapshot.
    /// </summary>
    public void SetActiveWizard(TriggerWizard wizard, EditingMode editingMode)
    {
        activeWizard = wizard;
        activeEditingMode = editingMode;
    }

    /// <summary>
    /// Clears only when the given instance is the one registered. A late call from an older wizard
    /// therefore does not unregister a newer one.
    /// </summary>
    public void ClearActiveWizard(TriggerWizard wizard)
    {
        if (activeWizard == wizard)
        {
            activeWizard = null;
        }
    }

    private bool IsActiveWizardOpen()
    {
        // The field is read once into a local, so the null check and the IsVisible check use the
        // same instance.
        var wizard = activeWizard;
        return wizard is not null && wizard.IsVisible;
    }
}
