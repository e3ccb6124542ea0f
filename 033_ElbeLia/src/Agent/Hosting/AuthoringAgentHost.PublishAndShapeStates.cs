/*
 * Runs agent operations against the authoring UI: it invokes preview commands, drives the publish
 * wizard, creates, selects, commits and sets the initial state of shape states, and reports and
 * selects slide layers. Three static fields tie the publish members together.
 * SchedulePublishDialogOpen clears them, the first PublishWizardSnapshot of a new wizard records
 * weak references to it and hooks FormClosed, and CaptureClosedPublishResult stores a final
 * snapshot that is returned later while no wizard is open and the same project is current. Opening
 * and publishing are queued with BeginInvoke, so those results report scheduling rather than
 * completion. Shape-state operations parse the payload JSON, resolve one shape, resolve a state
 * name through the translator, and make model changes inside undo groupings before entering state
 * edit mode.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.SlideLayers;
using ElbeLia.Commands;
using ElbeLia.Forms;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms.Publishing;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Agent.Hosting
{
    using Publish = Zaldaren.Windows.Forms.Publishing.Publish;

    public sealed partial class AuthoringAgentHost : IAuthoringAgentHost
    {
        /// <summary>
        /// Runs a UI command by its registration name and returns a preview snapshot whether or not
        /// the command throws, so the caller sees the state left behind by a partial run.
        /// </summary>
        private static AgentOperationResult InvokePreviewRegistration(string registrationName)
        {
            // The slide view, when there is one, is committed before the project check, so this
            // happens even when the call then fails with no_project.
            BaseCommand.SlideView?.Commit(true, true);

            var project = ProjectFile.Current;
            if (project is null)
            {
                return AgentFailure("no_project");
            }

            // The name is matched case-insensitively, so "ribbonpreviewslide" also switches to the
            // slide editing view before the command is looked up.
            if (string.Equals(registrationName, "RibbonPreviewSlide", StringComparison.OrdinalIgnoreCase))
            {
                EnsureSlideEditingViewForStorylinePreviewSlide();
            }

            Zaldaren.Windows.Forms.ICommand command;
            try
            {
                // An unknown name surfaces as ArgumentOutOfRangeException and becomes
                // unknown_command; any other exception from the lookup is not caught here.
                command = Zaldaren.Windows.Forms.Instances.UICommands.GetCommand(registrationName);
            }
            catch (ArgumentOutOfRangeException)
            {
                return AgentFailure("unknown_command");
            }

            // Update refreshes Enabled before it is read, so the disabled check does not act on a
            // stale value from an earlier UI state.
            command.Update(null);
            if (!command.Enabled)
            {
                return AgentFailure("preview_command_disabled");
            }

            try
            {
                command.Execute();
                return new AgentOperationResult
                {
                    Succeeded = true,
                    PreviewSnapshot = BuildPreviewSnapshot()
                };
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "AuthoringAgent preview registration {Registration} failed", registrationName);
                return new AgentOperationResult
                {
                    Succeeded = false,
                    FailureCode = "preview_command_failed",
                    ExceptionTypeName = ex.GetType().FullName,
                    ExceptionMessage = ex.Message,
                    ExceptionData = CopyExceptionData(ex),
                    PreviewSnapshot = BuildPreviewSnapshot()
                };
            }
        }

        /// <summary>
        /// Returns one of three results: live wizard state when a wizard is open, the snapshot
        /// captured when the last wizard closed if the same project is still current, or a closed
        /// placeholder otherwise. Every path reports success.
        /// </summary>
        private static AgentOperationResult PublishWizardSnapshot()
        {
            if (!Publish.TryGetActiveInstance(out var publish))
            {
                if (lastPublishResult != null)
                {
                    // A null weak reference makes the conditional expression null, which is not
                    // true, so this also covers a dialog that was never tracked. The project is
                    // compared by reference, so opening another project hides the captured result.
                    if (lastPublishProject?.TryGetTarget(out var lastProject) == true && lastProject == ProjectFile.Current)
                    {
                        return new AgentOperationResult { Succeeded = true, PublishWizardSnapshot = lastPublishResult };
                    }
                }

                // The placeholder leaves PublishingInProgress, PublishButtonEnabled, Phase and the
                // output fields at their defaults.
                return new AgentOperationResult
                {
                    Succeeded = true,
                    PublishWizardSnapshot = new PublishWizardSnapshotDto
                    {
                        WizardOpen = false,
                        TargetInvariantNames = Array.Empty<string>(),
                        ActiveInvariantTargetName = string.Empty,
                        PublishSuccessDialogOpen = false
                    }
                };
            }

            // Tracking is reset only when the open wizard is a different instance or the old one
            // was collected. Because of this, repeated polling of the same wizard adds only one
            // FormClosed handler.
            if (lastPublishDialog?.TryGetTarget(out var active) != true || !ReferenceEquals(active, publish))
            {
                lastPublishDialog = new WeakReference<Publish>(publish);
                lastPublishProject = new WeakReference<object>(ProjectFile.Current!);
                // The result captured from an earlier wizard is dropped, so it can never be
                // reported for this one.
                lastPublishResult = null;
                publish.FormClosed += CaptureClosedPublishResult;
            }

            var result = new AgentOperationResult
            {
                Succeeded = true,
                PublishWizardSnapshot = new PublishWizardSnapshotDto
                {
                    WizardOpen = true,
                    TargetInvariantNames = publish.GetTargetInvariantNames(),
                    ActiveInvariantTargetName = publish.GetActiveTargetInvariantName(),
                    PublishingInProgress = publish.AutomationPhase is "queued" or "validating" or "publishing",
                    PublishButtonEnabled = publish.AutomationIsPublishButtonEnabled,
                    PublishSuccessDialogOpen = publish.IsPublishSuccessDialogOpen,
                    Phase = publish.AutomationPhase,
                    OutputDirectory = publish.AutomationOutputDirectory,
                    OutputFiles = publish.AutomationOutputFiles
                }
            };
            return result;
        }

        /// <summary>
        /// Stores the closing wizard's outcome for later PublishWizardSnapshot calls. It
        /// unsubscribes first, so the handler runs once per tracked wizard.
        /// </summary>
        private static void CaptureClosedPublishResult(object? sender, FormClosedEventArgs args)
        {
            var publish = (Publish)sender!;
            publish.FormClosed -= CaptureClosedPublishResult;
            // Only terminal phases are kept as they are; any other phase at close time is reported
            // as "closed". For example, a wizard closed during "publishing" yields Phase "closed".
            // WizardOpen stays false.
            lastPublishResult = new PublishWizardSnapshotDto
            {
                Phase = publish.AutomationPhase is "succeeded" or "failed" or "cancelled" or "aborted"
                    ? publish.AutomationPhase
                    : "closed",
                OutputDirectory = publish.AutomationOutputDirectory,
                OutputFiles = publish.AutomationOutputFiles,
                TargetInvariantNames = Array.Empty<string>(),
                ActiveInvariantTargetName = string.Empty
            };
        }

        /// <summary>
        /// The snapshot is taken before the dismissal, so the returned result still shows the
        /// success dialog as open. Taking it may also start tracking this wizard.
        /// </summary>
        private static AgentOperationResult PublishWizardDismissSuccess()
        {
            if (!Publish.TryGetActiveInstance(out var publish) || !publish.IsPublishSuccessDialogOpen)
            {
                return AgentFailure("publish_success_dialog_not_open");
            }

            var result = PublishWizardSnapshot();
            // A dismissal that the wizard refuses gets the same failure code as a success dialog
            // that was never open.
            if (!publish.AutomationDismissSuccess())
            {
                return AgentFailure("publish_success_dialog_not_open");
            }

            return result;
        }

        /// <summary>
        /// Selects a publish target by its invariant name, taken from the payload.
        /// </summary>
        private static AgentOperationResult PublishWizardSelectTarget(AgentOperationRequest request)
        {
            if (!Publish.TryGetActiveInstance(out var publish))
            {
                return AgentFailure("publish_wizard_not_open");
            }

            if (!TryGetInvariantTargetNameFromPayload(request.PayloadJson, out var invariantTargetName, out var failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!publish.TrySelectTargetByInvariantName(invariantTargetName!))
            {
                // A failed selection is reported as publish_in_progress when either the Publishing
                // flag or the automation phase shows activity; otherwise it is reported as
                // publish_target_not_found.
                var publishSessionBusy = publish.Publishing ||
                    publish.AutomationPhase is "queued" or "validating" or "publishing";
                return AgentFailure(publishSessionBusy ? "publish_in_progress" : "publish_target_not_found");
            }

            return new AgentOperationResult { Succeeded = true };
        }

        /// <summary>
        /// Queues a publish and defers the actual button click to the dialog's message loop, so
        /// this call returns before the click runs.
        /// </summary>
        private static AgentOperationResult PublishWizardPublish()
        {
            if (!Publish.TryGetActiveInstance(out var dialog))
            {
                return AgentFailure("publish_wizard_not_open");
            }

            if (!dialog.AutomationIsPublishButtonEnabled)
            {
                return AgentFailure("publish_button_disabled");
            }

            // The queue call comes before the snapshot, so the returned snapshot is taken after
            // the request is queued.
            dialog.AutomationQueuePublish();
            var result = PublishWizardSnapshot();

            try
            {
                // Exceptions thrown by the deferred click cannot reach the caller. They are
                // recorded on the dialog and logged, and later snapshots show them.
                dialog.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        dialog.AutomationPerformPublishClick();
                    }
                    catch (Exception ex)
                    {
                        dialog.AutomationRecordPublishFailure();
                        Logger.LogError(ex, "AuthoringAgent publish.wizard.publish deferred click failed");
                    }
                }));
            }
            catch (Exception ex) when (ex is InvalidOperationException)
            {
                dialog.AutomationRecordPublishFailure();
                Logger.LogError(ex, "AuthoringAgent publish.wizard.publish scheduling failed");
                result.Succeeded = false;
                result.FailureCode = "publish_schedule_failed";
                // The snapshot is taken again after the failure is recorded, so the result does
                // not carry the stale queued state.
                result.PublishWizardSnapshot = PublishWizardSnapshot().PublishWizardSnapshot;
                return result;
            }

            // This tells the caller that success only means the click was scheduled.
            result.ModalExecuteDeferred = true;
            return result;
        }

        /// <summary>
        /// Runs the wizard's cancel click synchronously. Any exception becomes command_threw, with
        /// its details copied into the result.
        /// </summary>
        private static AgentOperationResult PublishWizardCancel()
        {
            if (!Publish.TryGetActiveInstance(out var dialog))
            {
                return AgentFailure("publish_wizard_not_open");
            }

            try
            {
                dialog.AutomationPerformCancelClick();
                return new AgentOperationResult { Succeeded = true };
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "AuthoringAgent publish.wizard.cancel failed");
                return new AgentOperationResult
                {
                    Succeeded = false,
                    FailureCode = "command_threw",
                    ExceptionTypeName = ex.GetType().FullName,
                    ExceptionMessage = ex.Message,
                    ExceptionData = CopyExceptionData(ex)
                };
            }
        }

        /// <summary>
        /// Reads the target name from the payload, trying the camelCase key before the PascalCase
        /// one. For example, {"invariantTargetName":"  Web  "} yields "Web".
        /// </summary>
        private static bool TryGetInvariantTargetNameFromPayload(string? payloadJson, out string? name, out string? failureCode)
        {
            name = null;
            failureCode = null;

            if (string.IsNullOrWhiteSpace(payloadJson))
            {
                failureCode = "missing_payload";
                return false;
            }

            try
            {
                // JObject.Parse rejects JSON that is not an object, such as "[1]". A non-string
                // value that cannot be cast to string also throws here, and both cases become
                // invalid_payload_json.
                var payload = JObject.Parse(payloadJson);
                name = (string?)payload["invariantTargetName"] ??
                    (string?)payload["InvariantTargetName"];
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent publish.wizard.selectTarget invalid PayloadJson");
                failureCode = "invalid_payload_json";
                return false;
            }

            // A missing key gives null from the indexer and therefore a null name. That case and a
            // blank name both end in invariant_target_name_required.
            if (string.IsNullOrWhiteSpace(name))
            {
                failureCode = "invariant_target_name_required";
                return false;
            }

            name = name!.Trim();
            return true;
        }

        /// <summary>
        /// Queues the publish command on the main form's message loop. Whether the dialog really
        /// opens is not known when this returns, and errors in the deferred Execute are only
        /// logged.
        /// </summary>
        private static AgentOperationResult SchedulePublishDialogOpen()
        {
            var mainForm = BaseCommand.MainForm;
            if (mainForm is null)
            {
                return AgentFailure("no_main_form");
            }

            var cmd = Command.GetCommand<ElbeLia.Commands.PublishCommand>();
            // The null-conditional comparison treats a missing command the same as a disabled one.
            if (cmd?.Enabled != true)
            {
                return AgentFailure("publish_unavailable");
            }

            // Tracking is cleared before scheduling, so a result captured from an earlier wizard
            // cannot be returned while the new one is opening.
            lastPublishDialog = null;
            lastPublishProject = null;
            lastPublishResult = null;
            mainForm.BeginInvoke(new Action(() =>
            {
                try
                {
                    cmd.Execute();
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "AuthoringAgent publish.web deferred Execute failed");
                }
            }));

            return new AgentOperationResult
            {
                Succeeded = true,
                ModalExecuteDeferred = true,
                PublishWebResult = new PublishWebResultDto
                {
                    PublishDialogOpenScheduled = true
                }
            };
        }

        /// <summary>
        /// Accepts an empty payload, so with no shape key it reports on the shape being edited or
        /// the single selected shape.
        /// </summary>
        private AgentOperationResult ShapeStatesSnapshot(AgentOperationRequest request)
        {
            if (!TryParseOptionalPayload(request, out var payload, out var failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!TryResolveSingleShape(payload, out var shape, out failureCode))
            {
                return AgentFailure(failureCode!);
            }

            return ShapeStatesSuccess(shape!);
        }

        /// <summary>
        /// Creates a new state by copying an existing state of one shape, then enters edit mode on
        /// it.
        /// </summary>
        private AgentOperationResult ShapeStatesAdd(AgentOperationRequest request)
        {
            // The emptiness check must come first, because TryParseRequiredPayload assumes
            // PayloadJson is present.
            if (string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                return AgentFailure("missing_payload");
            }

            if (!TryParseRequiredPayload(request, out var payload, out var failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!TryResolveSingleShape(payload, out var shape, out failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!TryResolveRequiredStateName(payload, out var stateName, out failureCode))
            {
                return AgentFailure(failureCode!);
            }

            // Checks run in a fixed order, which decides the failure code. For example, a shape
            // without state support and the name "Hidden" gives shape_states_not_supported, not
            // shape_state_not_editable.
            if (!shape!.SupportsStates)
            {
                return AgentFailure("shape_states_not_supported");
            }

            if (string.Equals(stateName, "Hidden", StringComparison.OrdinalIgnoreCase))
            {
                return AgentFailure("shape_state_not_editable");
            }

            // stateName here is the canonical name from the translator, not the raw text from the
            // payload.
            if (shape.States.Contains(stateName!))
            {
                return AgentFailure("shape_state_exists");
            }

            // The source defaults to "Normal", which maps to the default state whatever that
            // state's own name is. Other source names are matched case-insensitively.
            var sourceStateName = TryResolveOptionalStateName(payload, "sourceStateName", "SourceStateName", "sourceState", "SourceState") ?? "Normal";
            var sourceState = string.Equals(sourceStateName, "Normal", StringComparison.OrdinalIgnoreCase)
                ? shape.States.Default
                : shape.States.FirstOrDefault(state => state.Name.Equals(sourceStateName, StringComparison.OrdinalIgnoreCase));

            if (sourceState is null)
            {
                return AgentFailure("source_shape_state_not_found");
            }

            // The undo manager is checked before any change, so a request made before the editor
            // is ready leaves the model untouched.
            if (Zaldaren.Windows.Forms.CommandBase.UndoManager == null)
            {
                return AgentFailure("editor_not_ready");
            }

            try
            {
                IShapeState newShapeState;
                using (var undo = Zaldaren.Windows.Forms.CommandBase.UndoManager.BeginUndoGrouping(Resources.NewState))
                {
                    // The states collection is registered with the undo group before the duplicate
                    // is made, so undoing the group covers the new state.
                    undo.Add(shape.States);
                    newShapeState = sourceState.ShapeStates.Duplicate(stateName!, sourceState);
                    // Reset is applied only to copies of the default state, while ResetDefault
                    // runs on every new state whatever its source.
                    if (sourceState.IsDefault)
                    {
                        newShapeState.Reset();
                    }

                    newShapeState.ResetDefault();
                }

                // Edit mode is entered after the undo group has closed, and
                // EnterShapeStateEditMode suppresses undo registration, so the selection change is
                // not part of the undo step.
                EnterShapeStateEditMode(shape, newShapeState);
                return ShapeStatesSuccess(shape);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "AuthoringAgent shapeStates.add failed");
                return new AgentOperationResult
                {
                    Succeeded = false,
                    FailureCode = "shape_state_add_failed",
                    ExceptionTypeName = ex.GetType().FullName,
                    ExceptionMessage = ex.Message,
                    ExceptionData = CopyExceptionData(ex)
                };
            }
        }

        /// <summary>
        /// Enters edit mode on an existing state. Hidden is refused because allowHidden is false,
        /// so shapeState is non-null whenever resolution succeeds.
        /// </summary>
        private AgentOperationResult ShapeStatesSelect(AgentOperationRequest request)
        {
            if (string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                return AgentFailure("missing_payload");
            }

            if (!TryParseRequiredPayload(request, out var payload, out var failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!TryResolveSingleShape(payload, out var shape, out failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!TryResolveRequiredShapeState(shape!, payload, allowHidden: false, out var shapeState, out failureCode))
            {
                return AgentFailure(failureCode!);
            }

            try
            {
                EnterShapeStateEditMode(shape!, shapeState!);
                return ShapeStatesSuccess(shape!);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "AuthoringAgent shapeStates.select failed");
                return new AgentOperationResult
                {
                    Succeeded = false,
                    FailureCode = "shape_state_select_failed",
                    ExceptionTypeName = ex.GetType().FullName,
                    ExceptionMessage = ex.Message,
                    ExceptionData = CopyExceptionData(ex)
                };
            }
        }

        /// <summary>
        /// Commits the state currently being edited through the states tab and reports on its
        /// shape. It takes no payload.
        /// </summary>
        private AgentOperationResult ShapeStatesDone()
        {
            var shapeState = ProjectProvider.CurrentShapeState;
            if (shapeState is null)
            {
                return AgentFailure("not_editing_shape_state");
            }

            if (!StatesTab.Commit())
            {
                return AgentFailure("shape_state_done_failed");
            }

            return ShapeStatesSuccess(shapeState.Shape);
        }

        /// <summary>
        /// Sets which state the shape starts in. The change is recorded as one undo step.
        /// </summary>
        private AgentOperationResult ShapeStatesSetInitial(AgentOperationRequest request)
        {
            if (string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                return AgentFailure("missing_payload");
            }

            if (!TryParseRequiredPayload(request, out var payload, out var failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!TryResolveSingleShape(payload, out var shape, out failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!TryResolveRequiredStateName(payload, out var stateName, out failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!shape!.SupportsStates)
            {
                return AgentFailure("shape_states_not_supported");
            }

            // "Hidden" and "Normal" are accepted even when the collection does not list them. Any
            // other name must already exist, so "Hover" on a shape without that state gives
            // shape_state_not_found.
            if (!string.Equals(stateName, "Hidden", StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(stateName, "Normal", StringComparison.OrdinalIgnoreCase) &&
                !shape.States.Contains(stateName!))
            {
                return AgentFailure("shape_state_not_found");
            }

            if (Zaldaren.Windows.Forms.CommandBase.UndoManager == null)
            {
                return AgentFailure("editor_not_ready");
            }

            try
            {
                using (var undo = Zaldaren.Windows.Forms.CommandBase.UndoManager.BeginUndoGrouping(Resources.StateChange))
                {
                    // The shape is registered with the undo group before InitialState is assigned,
                    // so undo restores the previous value.
                    undo.Add(shape);
                    shape.InitialState = stateName!;
                }

                return ShapeStatesSuccess(shape);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "AuthoringAgent shapeStates.setInitial failed");
                return new AgentOperationResult
                {
                    Succeeded = false,
                    FailureCode = "set_initial_state_failed",
                    ExceptionTypeName = ex.GetType().FullName,
                    ExceptionMessage = ex.Message,
                    ExceptionData = CopyExceptionData(ex)
                };
            }
        }

        private static AgentOperationResult ShapeStatesSuccess(IShape shape)
        {
            return new AgentOperationResult
            {
                Succeeded = true,
                ShapeStatesSnapshot = BuildShapeStatesSnapshot(shape)
            };
        }

        /// <summary>
        /// Builds the state list in collection order. A null States collection yields an empty list
        /// rather than an error.
        /// </summary>
        private static ShapeStatesSnapshotDto BuildShapeStatesSnapshot(IShape shape)
        {
            // Missing editing and initial names become empty strings, so the flag comparisons
            // below never compare against null.
            var editingStateName = shape.EditingContextState?.Name ?? string.Empty;
            var initialStateName = shape.InitialState ?? string.Empty;
            var states = new List<ShapeStateItemDto>();
            if (shape.States != null)
            {
                foreach (var state in shape.States)
                {
                    states.Add(new ShapeStateItemDto
                    {
                        Name = state.Name ?? string.Empty,
                        LocalName = new ShapeStateName(state.Name ?? string.Empty).LocalName ?? string.Empty,
                        IsBuiltIn = state.IsBuiltIn,
                        IsDragDrop = state.IsDragDrop,
                        IsDefault = state.IsDefault,
                        IsInitial = string.Equals(state.Name, initialStateName, StringComparison.OrdinalIgnoreCase),
                        IsEditing = string.Equals(state.Name, editingStateName, StringComparison.OrdinalIgnoreCase)
                    });
                }
            }

            return new ShapeStatesSnapshotDto
            {
                ShapeGuid = shape.Guid,
                SupportsStates = shape.SupportsStates,
                HasStates = shape.HasStates,
                InitialStateName = initialStateName,
                EditingStateName = editingStateName,
                EditingShapeState = BaseCommand.EditingShapeState,
                States = states
            };
        }

        /// <summary>
        /// Puts one shape into editing for the given state. The steps run in order: select only
        /// that shape, point the formatter at it, set its editing context state, then make the
        /// state the current container.
        /// </summary>
        private static void EnterShapeStateEditMode(IShape shape, IShapeState shapeState)
        {
            // When there is no undo manager the using variable is null, and a using block on null
            // is allowed, so the steps still run, just without undo suppression.
            using (var disableUndo = Zaldaren.Windows.Forms.CommandBase.UndoManager?.DisableUndoRegistration())
            {
                shape.SelectOnly(ShapeSelectionReason.Edited);
                FormatterContext.Shapes = new List<IShape>(1) { shape };
                // A state that is not an IShapeStateInfo leaves the editing context state null
                // through the as cast.
                shape.EditingContextState = shapeState as IShapeStateInfo;
                ProjectProvider.CurrentShapeContainer = shapeState;
            }
        }

        /// <summary>
        /// Callers must check that PayloadJson is not empty beforehand. Any parse exception,
        /// including one for null input, is caught and becomes invalid_payload_json.
        /// </summary>
        private static bool TryParseRequiredPayload(AgentOperationRequest request, out JObject payload, out string failureCode)
        {
            payload = null!;
            failureCode = null!;
            try
            {
                payload = JObject.Parse(request.PayloadJson!);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent shapeStates invalid PayloadJson");
                failureCode = "invalid_payload_json";
                return false;
            }
        }

        /// <summary>
        /// An empty payload becomes an empty JObject rather than a failure, so the shape and state
        /// resolvers fall back to the editor's context.
        /// </summary>
        private static bool TryParseOptionalPayload(AgentOperationRequest request, out JObject payload, out string failureCode)
        {
            payload = new JObject();
            failureCode = null!;
            if (string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                return true;
            }

            return TryParseRequiredPayload(request, out payload, out failureCode);
        }

        /// <summary>
        /// Picks a shape in this order: an explicit guid under one of four key spellings, then the
        /// shape whose state is being edited, then the only selected shape on the current slide.
        /// </summary>
        private bool TryResolveSingleShape(JObject payload, out IShape? shape, out string failureCode)
        {
            shape = null;
            failureCode = null!;

            var editingShapeState = ProjectProvider.CurrentShapeState;
            var shapeGuidToken = payload?["shapeGuid"] ?? payload?["ShapeGuid"] ?? payload?["shapeId"] ?? payload?["ShapeId"];
            // A key set to JSON null counts as absent and falls through to the editing-state and
            // selection fallbacks.
            if (shapeGuidToken is not null && shapeGuidToken.Type != JTokenType.Null)
            {
                var raw = (string?)shapeGuidToken;
                // A blank value or one that is not a guid gives shapeGuid_invalid, and the
                // fallbacks are never tried for it.
                if (string.IsNullOrWhiteSpace(raw) || !Guid.TryParse(raw.Trim(), out var targetGuid))
                {
                    failureCode = "shapeGuid_invalid";
                    return false;
                }

                shape = ResolveShapeByGuid(targetGuid);
                if (shape is null)
                {
                    failureCode = "shape_not_found";
                    return false;
                }

                return true;
            }

            if (editingShapeState is not null)
            {
                shape = editingShapeState.Shape;
                return true;
            }

            var slideBase = projectProvider.CurrentSlideBase;
            if (slideBase is null)
            {
                failureCode = "no_active_slide";
                return false;
            }

            var selection = slideBase.SelectedShapes;
            if (selection is null || selection.Count == 0)
            {
                failureCode = "no_selection";
                return false;
            }

            // Two or more selected shapes give selection_ambiguous rather than a guess at the
            // first one.
            if (selection.Count != 1)
            {
                failureCode = "selection_ambiguous";
                return false;
            }

            shape = selection[0];
            return true;
        }

        /// <summary>
        /// Looks the guid up in this order: the shape being edited, the other shapes on its slide,
        /// then the current slide base and the current slide. The first match wins, and null means
        /// the guid was not found.
        /// </summary>
        private IShape? ResolveShapeByGuid(Guid targetGuid)
        {
            var editingShapeState = ProjectProvider.CurrentShapeState;
            if (editingShapeState is not null && editingShapeState.Shape?.Guid == targetGuid)
            {
                return editingShapeState.Shape;
            }

            var shapeFromEditingSlide = editingShapeState?.Shape?.Slide?.Shapes?.GetShape(targetGuid);
            if (shapeFromEditingSlide != null)
            {
                return shapeFromEditingSlide;
            }

            return projectProvider.CurrentSlideBase?.Shapes?.GetShape(targetGuid) ??
                   projectProvider.CurrentSlide?.Shapes?.GetShape(targetGuid);
        }

        /// <summary>
        /// Resolves a state name to a state object. When allowHidden is true, "Hidden" succeeds
        /// with a null shapeState, so such callers must handle null.
        /// </summary>
        private static bool TryResolveRequiredShapeState(
            IShape shape,
            JObject payload,
            bool allowHidden,
            out IShapeState? shapeState,
            out string failureCode)
        {
            shapeState = null;
            if (!TryResolveRequiredStateName(payload, out var stateName, out failureCode))
            {
                return false;
            }

            if (!shape.SupportsStates)
            {
                failureCode = "shape_states_not_supported";
                return false;
            }

            if (string.Equals(stateName, "Hidden", StringComparison.OrdinalIgnoreCase))
            {
                if (allowHidden)
                {
                    failureCode = null!;
                    return true;
                }

                failureCode = "shape_state_not_editable";
                return false;
            }

            // "Normal" maps to the default state rather than to a lookup by name. Other names are
            // matched case-insensitively with FirstOrDefault, so the first match wins.
            shapeState = string.Equals(stateName, "Normal", StringComparison.OrdinalIgnoreCase)
                ? shape.States.Default
                : shape.States.FirstOrDefault(state => state.Name.Equals(stateName, StringComparison.OrdinalIgnoreCase));

            if (shapeState is not null)
            {
                failureCode = null!;
                return true;
            }

            failureCode = "shape_state_not_found";
            return false;
        }

        /// <summary>
        /// Takes the first non-blank value among the six key spellings. Anything else gives
        /// state_name_required.
        /// </summary>
        private static bool TryResolveRequiredStateName(JObject payload, out string? stateName, out string failureCode)
        {
            stateName = TryResolveOptionalStateName(payload, "stateName", "StateName", "name", "Name", "state", "State");
            failureCode = null!;
            if (!string.IsNullOrWhiteSpace(stateName))
            {
                return true;
            }

            failureCode = "state_name_required";
            return false;
        }

        /// <summary>
        /// Tries the keys in the given order and skips null or blank values, so {"name":"
        /// ","state":"Hover"} falls through to "state". The trimmed text is treated as a local name
        /// and turned into its canonical name by the translator.
        /// </summary>
        private static string? TryResolveOptionalStateName(JObject payload, params string[] names)
        {
            foreach (var name in names)
            {
                var token = payload?[name];
                if (token is not null && token.Type != JTokenType.Null)
                {
                    var raw = token.Value<string>()?.Trim();
                    if (!string.IsNullOrWhiteSpace(raw))
                    {
                        return ShapeStateNameTranslator.CreateFromLocalName(raw).Name;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reports the selected layer manager's layers in enumeration order, with OrderIndex
        /// counting up from 0. With no selected manager it reports the panel as unavailable and
        /// gives empty arrays.
        /// </summary>
        private SlideLayersSnapshotDto BuildSlideLayersSnapshot()
        {
            var manager = slideLayerController.Selected;
            if (manager is null)
            {
                return new SlideLayersSnapshotDto
                {
                    LayersPanelAvailable = false,
                    Layers = Array.Empty<SlideLayerItemDto>(),
                    SelectedLayerGuids = Array.Empty<Guid>()
                };
            }

            var layers = new List<SlideLayerItemDto>();
            var layerIndex = 0;
            foreach (var layer in manager.SlideLayers)
            {
                layers.Add(new SlideLayerItemDto
                {
                    LayerGuid = layer.Identifier,
                    Name = layer.Name ?? string.Empty,
                    Visible = layer.Visible,
                    BaseLayer = layer.BaseLayer,
                    VisibilityLocked = layer.VisibilityLocked,
                    TypeName = layer.Type.ToString(),
                    PresentAsName = layer.PresentAs.ToString(),
                    OrderIndex = layerIndex++,
                    HasProperties = layer.HasProperties
                });
            }

            var selectedGuids = new List<Guid>();
            // A null selection is treated as an empty one, so SelectedLayerGuids is never null.
            foreach (var item in slideLayerSelection.Selected ?? System.Linq.Enumerable.Empty<ITimeManager>())
            {
                selectedGuids.Add(item.Guid);
            }

            return new SlideLayersSnapshotDto
            {
                LayersPanelAvailable = true,
                Dim = manager.Dim,
                Layers = layers,
                SelectedLayerGuids = selectedGuids
            };
        }

        /// <summary>
        /// Replaces the layer selection with the layers named in the payload. The manager is
        /// checked before the payload, so an unavailable panel takes precedence over a missing
        /// payload.
        /// </summary>
        private AgentOperationResult SlideLayersSelectLayers(AgentOperationRequest request)
        {
            var manager = slideLayerController.Selected;
            if (manager is null)
            {
                return AgentFailure("layers_panel_unavailable");
            }

            if (string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                return AgentFailure("missing_payload");
            }

            JObject payload;
            try
            {
                payload = JObject.Parse(request.PayloadJson);
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent slideLayers.selectLayers invalid PayloadJson");
                return AgentFailure("invalid_payload_json");
            }

            if (!TryCollectLayerGuidsFromPayload(payload, true, out var guids, out var failureCode))
            {
                return AgentFailure(failureCode!);
            }

            // Every guid is resolved before any selection change is made, so one unknown guid
            // returns layer_not_found and leaves the current selection as it was.
            var layers = new List<ISlideLayer>();
            foreach (var guid in guids)
            {
                var layer = FindSlideLayer(manager, guid);
                if (layer is null)
                {
                    return AgentFailure("layer_not_found");
                }

                layers.Add(layer);
            }

            try
            {
                // The whole list is passed in one call, and the result carries no snapshot;
                // callers that need the new state must request one.
                manager.SetSelection(layers);
                return new AgentOperationResult { Succeeded = true };
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "AuthoringAgent slideLayers.selectLayers failed");
                return new AgentOperationResult
                {
                    Succeeded = false,
                    FailureCode = "slide_layers_select_failed",
                    ExceptionTypeName = ex.GetType().FullName,
                    ExceptionMessage = ex.Message,
                    ExceptionData = CopyExceptionData(ex)
                };
            }
        }
    }
}
