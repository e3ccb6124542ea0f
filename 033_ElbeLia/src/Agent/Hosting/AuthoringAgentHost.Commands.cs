/*
 * Serves agent requests against the running editor: searching and invoking registered UI commands,
 * answering modal message boxes, setting entrance animations on shapes, and building a snapshot of
 * editor state. Each request handler parses its JSON payload, accepting both camelCase and
 * PascalCase keys, and reports problems as short failure codes rather than throwing. Commands are
 * found through the shared UICommands registry and either run synchronously or, for modal ones,
 * posted to the main form's message loop so the caller gets a reply before the dialog appears.
 * Exceptions from command execution or animation edits are logged and returned with their type
 * name, message and data entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using ElbeLia.Ai.ContentGeneration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace ElbeLia.Agent.Hosting
{
    public sealed partial class AuthoringAgentHost : IAuthoringAgentHost
    {
        /// <summary>
        /// Returns registered commands whose combined text contains the query, ranked by how early
        /// the match occurs. The limit defaults to 50 and is capped at 500, so a payload of
        /// {"query":"save","limit":9999} returns at most 500 matches.
        /// </summary>
        private static AgentOperationResult SearchRegisteredCommands(AgentOperationRequest request)
        {
            var limit = 50;
            var query = string.Empty;

            if (!string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                try
                {
                    var o = JObject.Parse(request.PayloadJson);
                    // The explicit string conversion also turns a numeric value into text; an
                    // object or array value throws and is reported as invalid_payload_json.
                    query = (string)o["query"] ?? (string)o["Query"] ?? string.Empty;
                    query = query.Trim();

                    // The token is parsed through its text form, so both 25 and "25" work; zero,
                    // negative or non-numeric values leave the default of 50.
                    var limitToken = o["limit"] ?? o["Limit"];
                    if (limitToken is not null && int.TryParse(limitToken.ToString(), out var l) && l > 0)
                    {
                        limit = Math.Min(l, 500);
                    }
                }
                catch (Exception ex)
                {
                    LoggerExtensions.LogWarning((ILogger)Logger, ex, "AuthoringAgent searchCommands invalid PayloadJson");
                    return AgentFailure("invalid_payload_json");
                }
            }

            var allCommands = Zaldaren.Windows.Forms.Instances.UICommands.ToArray();
            var scored = new List<CommandSearchMatchDto>();
            foreach (var cmd in allCommands)
            {
                if (cmd is null) continue;
                try
                {
                    var t = cmd.GetType();
                    var reg = CommandAttribute.GetName(t);
                    var ctName = t.FullName ?? t.Name;
                    var caption = cmd.Text ?? string.Empty;
                    var tipTitle = cmd.ToolTipTitle ?? string.Empty;
                    var tip = cmd.Tooltip ?? string.Empty;
                    // Fields are joined with the unit separator character, so a query without that
                    // character cannot match across the boundary between two fields.
                    var hay = string.Join("\x1f", reg, ctName, caption, tipTitle, tip);

                    // With an empty query nothing is filtered out and every command keeps a score
                    // of 0.
                    if (query.Length > 0 && hay.IndexOf(query, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        continue;
                    }

                    var score = 0;
                    if (query.Length > 0)
                    {
                        var idx = hay.IndexOf(query, StringComparison.OrdinalIgnoreCase);
                        // Earlier matches score higher: a match at index 0 scores 10000 and one at
                        // index 12 scores 9988. The index is clamped to 0..9999, so a match always
                        // scores at least 1 before the bonus.
                        score = 10000 - Math.Min(Math.Max(idx, 0), 9999);
                        // Matches inside the registration name get an extra 100 points; since that
                        // name comes first in the joined text, a match at index 5 of it scores
                        // 9995 + 100 = 10095.
                        if (reg.Contains(query, StringComparison.OrdinalIgnoreCase))
                        {
                            score += 100;
                        }
                    }

                    scored.Add(
                        new CommandSearchMatchDto
                        {
                            RegistrationName = reg,
                            CommandTypeName = ctName,
                            Text = caption,
                            ToolTipTitle = tipTitle,
                            Tooltip = tip,
                            Enabled = cmd.Enabled,
                            MatchScore = score
                        });
                }
                catch (Exception ex)
                {
                    // A command whose properties throw is logged and left out, so one faulty
                    // command does not fail the whole search.
                    LoggerExtensions.LogWarning((ILogger)Logger, ex, "AuthoringAgent searchCommands skipped command {CommandType}", cmd.GetType().FullName);
                }
            }

            // Without a query the list is alphabetical by registration name; with one it is by
            // descending score, and equal scores are ordered by name.
            var ordered = query.Length == 0
                ? scored.OrderBy(m => m.RegistrationName, StringComparer.OrdinalIgnoreCase)
                : scored.OrderByDescending(m => m.MatchScore).ThenBy(m => m.RegistrationName, StringComparer.OrdinalIgnoreCase);

            var take = ordered.Take(limit).ToList();
            return new AgentOperationResult { Succeeded = true, CommandSearchMatches = take };
        }

        /// <summary>
        /// Runs a command by registration name. The checks run in a fixed order: payload present,
        /// valid JSON, name given, command known, command enabled, arguments valid. Only then is
        /// the command deferred or executed, so every failure code except command_threw is returned
        /// before the command runs.
        /// </summary>
        private static AgentOperationResult InvokeRegisteredCommand(AgentOperationRequest request)
        {
            if (string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                return AgentFailure("missing_payload");
            }

            JObject o;
            try
            {
                o = JObject.Parse(request.PayloadJson);
            }
            catch (Exception ex)
            {
                LoggerExtensions.LogWarning((ILogger)Logger, ex, "AuthoringAgent invokeCommand invalid PayloadJson");
                return AgentFailure("invalid_payload_json");
            }

            var registrationName = (string)o["name"] ?? (string)o["Name"];
            if (string.IsNullOrWhiteSpace(registrationName))
            {
                return AgentFailure("name_required");
            }

            registrationName = registrationName.Trim();

            ICommand? command;
            try
            {
                // The registry reports an unknown name by throwing ArgumentOutOfRangeException,
                // which becomes unknown_command; other exceptions from the lookup are not caught
                // here.
                command = Zaldaren.Windows.Forms.Instances.UICommands.GetCommand(registrationName);
            }
            catch (ArgumentOutOfRangeException)
            {
                return AgentFailure("unknown_command");
            }

            if (!command.Enabled)
            {
                return AgentFailure("command_disabled");
            }

            object?[] executeArgs;
            try
            {
                // Arguments are parsed before the deferral decision, so a bad args value fails
                // synchronously even for commands that would be deferred.
                executeArgs = DeserializeExecuteArgs(o["args"] ?? o["Args"]);
            }
            catch (Exception ex)
            {
                LoggerExtensions.LogWarning((ILogger)Logger, ex, "AuthoringAgent invokeCommand could not parse args");
                return AgentFailure("bad_args");
            }

            if (ShouldDeferModalInvoke(registrationName, o))
            {
                return ScheduleDeferredCommandExecute(registrationName, command, executeArgs);
            }

            try
            {
                // An empty argument array selects the parameterless Execute overload, not Execute
                // with an empty array.
                if (executeArgs.Length == 0)
                {
                    command.Execute();
                }
                else
                {
                    command.Execute(executeArgs);
                }

                return new AgentOperationResult { Succeeded = true };
            }
            catch (Exception ex)
            {
                LoggerExtensions.LogError((ILogger)Logger, ex, "AuthoringAgent invokeCommand Execute failed for {CommandName}", registrationName);
                // The failure carries the exception's type, message and Data entries, so the
                // caller can see why the command threw.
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
        /// Commands that open modal UI can deadlock synchronous agent JSON-RPC; route them to the WinForms UI thread asynchronously.
        /// </summary>
        private static bool ShouldDeferModalInvoke(string registrationName, JObject payload)
        {
            // "Publish" is deferred for any casing of the name and regardless of the payload, so
            // even {"deferModal":false} does not run it synchronously.
            if (string.Equals(registrationName, "Publish", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return TryGetDeferModalRequested(payload);
        }

        /// <summary>
        /// Reads the deferModal flag. It accepts a JSON boolean, a string that bool.TryParse
        /// accepts such as "True", or a nonzero integer. Anything else, for example 1.5, "yes" or
        /// an object, counts as false.
        /// </summary>
        private static bool TryGetDeferModalRequested(JObject o)
        {
            var t = o["deferModal"] ?? o["DeferModal"];
            if (t is null || t.Type == JTokenType.Null)
            {
                return false;
            }

            if (t.Type == JTokenType.Boolean)
            {
                return t.Value<bool>();
            }

            if (t.Type == JTokenType.String && bool.TryParse(t.Value<string>(), out var b))
            {
                return b;
            }

            return t.Type == JTokenType.Integer && t.Value<long>() != 0;
        }

        private static AgentOperationResult ScheduleDeferredCommandExecute(
            string registrationName,
            ICommand command,
            object?[] args)
        {
            // Without a main form there is no UI thread to post to, so the command is not run.
            var main = MainFormBase.Current;
            if (main is null)
            {
                return AgentFailure("no_main_form");
            }

            // BeginInvoke queues the delegate on the form's UI thread and returns immediately. The
            // success result below therefore only means the command was scheduled; an exception it
            // throws later is only logged and never reaches the caller.
            main.BeginInvoke(
                new MethodInvoker(() =>
                {
                    try
                    {
                        if (args.Length == 0)
                        {
                            command.Execute();
                        }
                        else
                        {
                            command.Execute(args);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerExtensions.LogError(
                            (ILogger)Logger,
                            ex,
                            "AuthoringAgent deferred invokeCommand Execute failed for {CommandName}",
                            registrationName);
                    }
                }));

            return new AgentOperationResult { Succeeded = true, ModalExecuteDeferred = true };
        }

        /// <summary>
        /// A missing or null args value means no arguments. Any other non-array value throws, and
        /// the caller maps that to bad_args.
        /// </summary>
        private static object?[] DeserializeExecuteArgs(JToken? argsToken)
        {
            if (argsToken is null || argsToken.Type == JTokenType.Null)
            {
                return Array.Empty<object?>();
            }

            if (argsToken is not JArray a)
            {
                throw new InvalidOperationException("args must be a JSON array.");
            }

            // Elements are converted in order, so the array's positions become the Execute
            // argument positions.
            var list = new List<object?>(a.Count);
            foreach (var t in a)
            {
                list.Add(JTokenToExecuteArg(t));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Maps one JSON value to a CLR argument. Every integer becomes long and every float
        /// becomes double, whatever its size; objects, arrays and other token types throw. For
        /// example ["a", 3, 1.5, true, null] yields "a", 3L, 1.5d, true and null. The Date case
        /// exists because Json.NET's default parsing can turn ISO date strings into Date tokens.
        /// </summary>
        private static object? JTokenToExecuteArg(JToken t)
        {
            return t.Type switch
            {
                JTokenType.String => t.Value<string>(),
                JTokenType.Integer => t.Value<long>(),
                JTokenType.Float => t.Value<double>(),
                JTokenType.Boolean => t.Value<bool>(),
                JTokenType.Null => null,
                JTokenType.Date => t.Value<DateTime>(),
                _ => throw new InvalidOperationException($"Unsupported JSON token type for Execute arg: {t.Type}")
            };
        }

        /// <summary>
        /// Builds the state snapshot from the project provider, the static stage and command state,
        /// and open forms. Storyline state is only queried when a project is open. Without a stage,
        /// the stage fields stay empty or false.
        /// </summary>
        private EditorSnapshotDto BuildSnapshot()
        {
            var project = this.projectProvider.Project;
            var storyline = project is null ? null : this.storylineStateProvider.GetStorylineState();
            var projectFile = project?.ProjectFile;
            var stage = BaseCommand.Stage;
            var stageMode = string.Empty;
            var stageDrawStyle = string.Empty;
            var stageInserting = false;
            var stageAddingShape = false;
            IReadOnlyList<StageDrawingPointDto> stagePointsDto = Array.Empty<StageDrawingPointDto>();

            if (stage is not null)
            {
                stageMode = stage.Mode.ToString();

                // Draw style and drawing points are only filled in Drawing mode; in every other
                // mode they stay as an empty string and an empty list.
                if (stage.Mode == StageMode.Drawing)
                {
                    stageDrawStyle = stage.DrawStyle.ToString();
                }

                stageInserting = stage.IsInserting;
                stageAddingShape = stage.IsAdding;

                if (stage.Mode == StageMode.Drawing)
                {
                    var pts = stage.GetDrawingPointsSnapshot();
                    var list = new List<StageDrawingPointDto>(pts.Length);
                    foreach (var p in pts)
                    {
                        list.Add(new StageDrawingPointDto { X = p.X, Y = p.Y });
                    }

                    stagePointsDto = list;
                }
            }

            // Only shapes that expose a time manager contribute an id, so SelectedShapeCount can
            // be lower than the number of shapes actually selected.
            var selectedShapeGuids = new List<Guid>();
            var slideBaseForSelection = project is null ? null : this.projectProvider.CurrentSlideBase;
            if (slideBaseForSelection?.SelectedShapes is not null)
            {
                foreach (var shape in slideBaseForSelection.SelectedShapes)
                {
                    var timeManager = shape.AsITimeManager;
                    if (timeManager is not null)
                    {
                        selectedShapeGuids.Add(timeManager.Guid);
                    }
                }
            }

            MetroMessageBoxModalDto? metroMessageBoxModal = null;
            // The message box description is only filled when a Metro message box is in the
            // foreground; otherwise it stays null.
            if (MetroMessageBox.TryGetForegroundAutomationInfo(out var metroMessageBoxInfo))
            {
                metroMessageBoxModal = MapMetroMessageBoxModal(metroMessageBoxInfo!);
            }

            // Any visible modal form counts as blocking, including dialogs that are not Metro
            // message boxes.
            var hasBlockingDialog = Application.OpenForms.Cast<Form>().Any(form => form.Visible && form.Modal);

            // IsReadyForEditing is true only when a project is open, nothing is loading, no
            // command is running or updating, no modal dialog is visible, and the project-open
            // status is neither "Accepted" nor "Running".
            return new EditorSnapshotDto
            {
                RuntimeIdentity = CreateRuntimeIdentity(),
                HasProject = project is not null,
                HasBlockingDialog = hasBlockingDialog,
                IsReadyForEditing = project is not null
                    && !ProjectFileBase<IProject>.Loading
                    && !CommandBase.IsCommandRunning
                    && !CommandBase.IsCommandUpdating
                    && !hasBlockingDialog
                    && this.projectOpen?.Status is not ("Accepted" or "Running"),
                IsProjectLoading = ProjectFileBase<IProject>.Loading,
                IsCommandRunning = CommandBase.IsCommandRunning,
                IsCommandUpdating = CommandBase.IsCommandUpdating,
                PendingCommandEvents = Zaldaren.Windows.Forms.Instances.UICommands.PendingEvents,
                MissingFontsModal = BuildMissingFontsSnapshot(),
                ProjectOpen = GetProjectOpenStatus(),
                ContractVersion = AuthoringAgentContractVersion.Current,
                ProjectGuid = project is null ? Guid.Empty : project.Guid,
                ProjectFilePath = projectFile?.FileName ?? string.Empty,
                ProjectIsDirty = projectFile?.IsDirty ?? false,
                ProjectIsNew = projectFile?.IsNew ?? false,
                CurrentViewName = storyline?.View ?? string.Empty,
                CurrentSlideGuid = storyline?.CurrentSlideId ?? Guid.Empty,
                SelectedSlideIds = storyline?.SelectedSlideIds?.ToList() ?? new List<Guid>(),
                SelectedSceneIds = storyline?.SelectedSceneIds?.ToList() ?? new List<Guid>(),
                SelectedSlideCount = storyline?.SelectedSlideCount ?? 0,
                SelectedSceneCount = storyline?.SelectedSceneCount ?? 0,
                PictureSelected = storyline?.PictureSelected ?? false,
                InvalidSelectedSlideCount = storyline?.InvalidSelectedSlideCount ?? 0,
                InvalidSelectedSlideIds = storyline?.InvalidSelectedSlideIds?.ToList() ?? new List<Guid>(),
                StageModeName = stageMode,
                StageDrawStyleName = stageDrawStyle,
                StageIsInserting = stageInserting,
                StageIsAddingNewShape = stageAddingShape,
                StageDrawingPoints = stagePointsDto,
                SelectedShapeIds = selectedShapeGuids,
                SelectedShapeCount = selectedShapeGuids.Count,
                EditingShapeState = BaseCommand.EditingShapeState,
                TimelineSelectedItemCount = project is null ? 0 : GetTimelineSelectedItemCount(),
                MainFormView = BaseCommand.View,
                MetroMessageBoxModal = metroMessageBoxModal
            };
        }

        /// <summary>
        /// Returns 0 when there is no timeline service, no time manager, or no selected-children
        /// list.
        /// </summary>
        private static int GetTimelineSelectedItemCount()
        {
            var timeManager = ProjectFile.TimelineService?.TimeManager;
            if (timeManager is null)
            {
                return 0;
            }

            return timeManager.GetSelectedChildrenAsITime(true)?.Count ?? 0;
        }

        /// <summary>
        /// Returns true only when the named command exists, is enabled and ran. An unknown name
        /// returns false, but an exception thrown by Execute is not caught.
        /// </summary>
        private static bool TryInvokeUiCommandIfEnabled(string commandName)
        {
            try
            {
                var cmd = Zaldaren.Windows.Forms.Instances.UICommands.GetCommand(commandName);
                if (cmd.Enabled)
                {
                    cmd.Execute();
                    return true;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }

            return false;
        }

        /// <summary>
        /// Only string tokens in a format Guid.TryParse accepts succeed; numbers, objects or
        /// malformed strings return false with the guid left as Guid.Empty.
        /// </summary>
        private static bool TryParseGuidToken(JToken? token, out Guid guid)
        {
            guid = Guid.Empty;
            if (token is null || token.Type == JTokenType.Null)
            {
                return false;
            }

            return token.Type == JTokenType.String && Guid.TryParse(token.Value<string>(), out guid);
        }

        /// <summary>
        /// Copies Exception.Data as string pairs. Null keys are skipped, and a null value stays
        /// null instead of becoming text.
        /// </summary>
        private static IReadOnlyList<AgentDataEntry> CopyExceptionData(Exception ex)
        {
            var list = new List<AgentDataEntry>();
            foreach (var key in ex.Data.Keys)
            {
                if (key is null)
                {
                    continue;
                }

                var val = ex.Data[key];
                list.Add(new AgentDataEntry(key.ToString(), val?.ToString()));
            }

            return list;
        }

        /// <summary>
        /// Answers the open unsaved-changes prompt with the requested choice. Parsing failures come
        /// back as their own code, and a false result from the message box call becomes
        /// no_modal_message_box.
        /// </summary>
        private static AgentOperationResult AnswerUnsavedChangesPrompt(AgentOperationRequest request)
        {
            if (!TryGetUnsavedPromptChoiceFromPayload(request.PayloadJson, out var dialogResult, out var failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!MetroMessageBox.PerformDialogResultOnOpenMessageBox(dialogResult))
            {
                return AgentFailure("no_modal_message_box");
            }

            return new AgentOperationResult { Succeeded = true };
        }

        private static bool TryGetUnsavedPromptChoiceFromPayload(string? payloadJson, out DialogResult dialogResult, out string? failureCode)
        {
            // A missing payload or a missing choice is not an error: the answer falls back to No,
            // the don't-save choice.
            dialogResult = DialogResult.No;
            failureCode = null;
            if (string.IsNullOrWhiteSpace(payloadJson))
            {
                return true;
            }

            try
            {
                var o = JObject.Parse(payloadJson);
                var c = (string)o["choice"] ?? (string)o["Choice"];
                if (string.IsNullOrWhiteSpace(c))
                {
                    return true;
                }

                // Choices are trimmed and lower-cased, so "DontSave", " dont_save " and "NO" all
                // map to No, "Save" and "yes" map to Yes, and "Cancel" maps to Cancel. Any other
                // value fails with invalid_choice.
                var key = c.Trim().ToLowerInvariant();
                switch (key)
                {
                    case "dontsave":
                    case "dont_save":
                    case "no":
                        dialogResult = DialogResult.No;
                        return true;
                    case "save":
                    case "yes":
                        dialogResult = DialogResult.Yes;
                        return true;
                    case "cancel":
                        dialogResult = DialogResult.Cancel;
                        return true;
                    default:
                        failureCode = "invalid_choice";
                        return false;
                }
            }
            catch (Exception ex)
            {
                LoggerExtensions.LogWarning((ILogger)Logger, ex, "AuthoringAgent authoring.answerUnsavedChangesPrompt invalid PayloadJson");
                failureCode = "invalid_payload_json";
                return false;
            }
        }

        /// <summary>
        /// Presses a result on the foreground Metro message box. Unlike the unsaved-changes prompt,
        /// a dialog result must be given, and the box must offer it.
        /// </summary>
        private static AgentOperationResult AnswerMetroMessageBox(AgentOperationRequest request)
        {
            if (!TryGetDialogResultFromPayload(request.PayloadJson, out var dialogResult, out var failureCode))
            {
                return AgentFailure(failureCode!);
            }

            if (!MetroMessageBox.TryGetForegroundMetroMessageBox(out var box))
            {
                return AgentFailure("no_modal_message_box");
            }

            // The box itself decides whether it accepts the result; if none of its buttons offers
            // that result, the call fails with dialog_result_not_available.
            if (!box!.PerformDialogResult(dialogResult))
            {
                return AgentFailure("dialog_result_not_available");
            }

            return new AgentOperationResult { Succeeded = true };
        }

        /// <summary>
        /// Leaves DialogResult.None and a failure code when the payload or its dialogResult field
        /// is missing or blank.
        /// </summary>
        private static bool TryGetDialogResultFromPayload(string? payloadJson, out DialogResult dialogResult, out string? failureCode)
        {
            dialogResult = DialogResult.None;
            failureCode = null;
            if (string.IsNullOrWhiteSpace(payloadJson))
            {
                failureCode = "missing_dialog_result";
                return false;
            }

            try
            {
                var o = JObject.Parse(payloadJson);
                var dr = (string)o["dialogResult"] ?? (string)o["DialogResult"];
                if (string.IsNullOrWhiteSpace(dr))
                {
                    failureCode = "missing_dialog_result";
                    return false;
                }

                dr = dr.Trim();

                // Numeric text is tried first and cast without range checking, so "6" becomes
                // DialogResult.Yes and any integer passes here; the message box decides whether it
                // applies.
                if (int.TryParse(dr, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
                {
                    dialogResult = (DialogResult)n;
                    return true;
                }

                // Names match case-insensitively, so "cancel" and "Cancel" both parse; text that
                // is neither a number nor a member name gives invalid_dialog_result.
                if (Enum.TryParse(dr, ignoreCase: true, out dialogResult))
                {
                    return true;
                }

                failureCode = "invalid_dialog_result";
                return false;
            }
            catch (Exception ex)
            {
                LoggerExtensions.LogWarning((ILogger)Logger, ex, "AuthoringAgent authoring.answerMetroMessageBox invalid PayloadJson");
                failureCode = "invalid_payload_json";
                return false;
            }
        }

        /// <summary>
        /// Converts the automation info into a DTO in which null strings become empty strings and a
        /// missing button list becomes an empty list, so callers never see null text fields.
        /// </summary>
        private static MetroMessageBoxModalDto? MapMetroMessageBoxModal(MetroMessageBoxAutomationInfo? info)
        {
            if (info is null)
            {
                return null;
            }

            var buttons = new List<MetroMessageBoxButtonDto>();
            if (info.Buttons is not null)
            {
                foreach (var b in info.Buttons)
                {
                    buttons.Add(new MetroMessageBoxButtonDto
                    {
                        DialogResult = b.DialogResultName ?? string.Empty,
                        Label = b.Text ?? string.Empty
                    });
                }
            }

            return new MetroMessageBoxModalDto
            {
                Title = info.Title ?? string.Empty,
                Message = info.Message ?? string.Empty,
                ButtonsKind = info.MessageBoxButtonsKind ?? string.Empty,
                IconKind = info.MessageBoxIconKind ?? string.Empty,
                Buttons = buttons,
                CheckBoxVisible = info.CheckBoxVisible,
                CheckBoxText = info.CheckBoxText ?? string.Empty,
                CheckBoxChecked = info.CheckBoxChecked
            };
        }

        /// <summary>
        /// Sets the same entrance animation on every selected shape of the current slide,
        /// optionally selecting one shape by id first. Every validation runs before any shape is
        /// changed.
        /// </summary>
        private AgentOperationResult SetShapeEntranceAnimation(AgentOperationRequest request)
        {
            if (string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                return AgentFailure("missing_payload");
            }

            JObject o;
            try
            {
                o = JObject.Parse(request.PayloadJson);
            }
            catch (Exception ex)
            {
                LoggerExtensions.LogWarning((ILogger)Logger, ex, "AuthoringAgent setShapeEntranceAnimation invalid PayloadJson");
                return AgentFailure("invalid_payload_json");
            }

            var animationName = (string)o["animation"] ?? (string)o["Animation"];
            if (string.IsNullOrWhiteSpace(animationName))
            {
                return AgentFailure("animation_required");
            }

            // The animation name must match a ShapeAnimation member, ignoring case and surrounding
            // spaces.
            if (!Enum.TryParse(animationName.Trim(), ignoreCase: true, out ShapeAnimation animation))
            {
                return AgentFailure("animation_unknown");
            }

            BaseCommand.SlideView?.Commit(true, true);

            var slideBase = this.projectProvider.CurrentSlideBase;
            if (slideBase is null)
            {
                return AgentFailure("no_active_slide");
            }

            // Four key spellings are accepted. When one is present, that shape becomes the only
            // selection through SelectOnly, and the selection stays changed even if a later check
            // such as entrance_not_supported fails.
            var targetShapeToken = o["shapeGuid"] ?? o["ShapeGuid"] ?? o["shapeId"] ?? o["ShapeId"];
            if (targetShapeToken is not null && targetShapeToken.Type != JTokenType.Null)
            {
                // An explicit JSON null is treated as no target, but an empty or malformed string
                // fails with shapeGuid_invalid.
                var shapeGuidStr = (string)targetShapeToken;
                if (string.IsNullOrWhiteSpace(shapeGuidStr) || !Guid.TryParse(shapeGuidStr.Trim(), out var shapeId))
                {
                    return AgentFailure("shapeGuid_invalid");
                }

                var target = slideBase.Shapes.GetShape(shapeId);
                if (target is null)
                {
                    return AgentFailure("shape_not_found");
                }

                target.SelectOnly(ShapeSelectionReason.Edited);
            }

            var selected = slideBase.SelectedShapes;
            if (selected is null || selected.Count == 0)
            {
                return AgentFailure("no_selection");
            }

            // If any selected shape does not support an entrance animation, the whole request
            // fails and no shape is changed.
            foreach (var shape in selected)
            {
                if (!shape.SupportsEntranceAnimation)
                {
                    return AgentFailure("entrance_not_supported");
                }
            }

            if (CommandBase.UndoManager is null)
            {
                return AgentFailure("editor_not_ready");
            }

            try
            {
                // The undo grouping collects all the per-shape assignments under one undo entry,
                // and the batch operation wraps the same edits with history left active.
                using (CommandBase.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.AnimationScheme, null))
                using (new BatchOperation("AiAnimationUpdate", slideBase.Project, suspendHistory: false, "SetShapeEntranceAnimation"))
                {
                    foreach (var shape in selected)
                    {
                        shape.Animations.Entrance = AnimationCreator.CreateAnimation(animation);
                    }
                }

                // The timeline refresh and change notification run only after both scopes have
                // closed, and only on success.
                BaseCommand.SlideView?.Timeline?.Invalidate(true);
                Command.NotifyShapeAnimationChanged();
                return new AgentOperationResult { Succeeded = true };
            }
            catch (NotImplementedException)
            {
                return AgentFailure("animation_not_supported");
            }
            catch (Exception ex)
            {
                LoggerExtensions.LogError((ILogger)Logger, ex, "AuthoringAgent setShapeEntranceAnimation failed");
                return new AgentOperationResult
                {
                    Succeeded = false,
                    FailureCode = "set_entrance_failed",
                    ExceptionTypeName = ex.GetType().FullName,
                    ExceptionMessage = ex.Message,
                    ExceptionData = CopyExceptionData(ex)
                };
            }
        }
    }
}
