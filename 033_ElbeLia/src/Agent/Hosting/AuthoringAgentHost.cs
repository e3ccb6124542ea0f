/*
 * Lets an automation agent open and use the authoring context menus of the stage, timeline and
 * storyboard. A JSON payload names the surface, an optional client drop point and, for invoke,
 * either a caption path or a command name. The click point defaults to the surface centre and must
 * lie inside its client rectangle. Invoke opens the matching popup and executes one enabled,
 * visible item, while snapshot walks the opened menu into at most 400 flat rows. Both entry points
 * report failures as short codes and turn exceptions into a failed result with exception details.
 * Both hide every popup they may have opened in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Ai.ContentGeneration;
using ElbeLia.Forms;
using ElbeLia.Storyboard;
using ElbeLia.Triggers.Internal.ViewModel.Automation;
using Zaldaren.Timeline.View;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Ribbon;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json.Linq;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace ElbeLia.Agent.Hosting
{
    using Publish = Zaldaren.Windows.Forms.Publishing.Publish;

    public sealed partial class AuthoringAgentHost : IAuthoringAgentHost
    {
        /// <summary>
        /// Upper bound on rows a snapshot returns; once the list reaches it, every recursion level
        /// stops adding.
        /// </summary>
        private const int ContextMenuSnapshotMaxRows = 400;

        private static readonly ILogger Logger = Zaldaren.Diagnostics.Loggers.AuthoringAgent;
        private static readonly MethodInfo StageOnMouseDown;
        private static readonly MethodInfo StageOnMouseUp;

        private ProjectOpenStatusDto projectOpen;
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly IProjectProvider projectProvider;
        private readonly StorylineStateProvider storylineStateProvider;
        private readonly ISlideLayerController slideLayerController;
        private readonly ISlideLayerSelection slideLayerSelection;
        private readonly ISlideLayersClipboard slideLayersClipboard;
        /// <summary>
        /// Resolved on first use through the TriggerAutomationService property at the end of this
        /// class.
        /// </summary>
        private readonly Lazy<ElbeLia.Triggers.Internal.ViewModel.Automation.ITriggerAutomationService> triggerAutomationService;
        private const string TransitionGalleryId = "transition";
        /// <summary>
        /// Every value SlideTransition declares, as returned by Enum.GetValues; the cast works
        /// because that call returns an array of the enum type.
        /// </summary>
        private static readonly IReadOnlyList<SlideTransition> SupportedSlideTransitions = (SlideTransition[])Enum.GetValues(typeof(SlideTransition));

        /// <summary>
        /// Fixed list of directions offered for transitions, with None first and the rest in
        /// alphabetical order.
        /// </summary>
        private static readonly IReadOnlyList<Direction> SupportedTransitionDirections = new[]
        {
            Direction.None,
            Direction.Bottom,
            Direction.BottomLeft,
            Direction.BottomRight,
            Direction.In,
            Direction.Left,
            Direction.Out,
            Direction.Right,
            Direction.Top,
            Direction.TopLeft,
            Direction.TopRight,
        };

        private const string GuideOrientationVertical = "vertical";
        private const string GuideOrientationHorizontal = "horizontal";
        /// <summary>
        /// Weak references let the last publish dialog and its project be garbage-collected while
        /// still reachable here if alive; being static, these fields are shared by every host
        /// instance.
        /// </summary>
        private static WeakReference<Publish> lastPublishDialog;
        private static WeakReference<object> lastPublishProject;
        private static PublishWizardSnapshotDto lastPublishResult;

        /// <summary>
        /// Stage context-menu entry point; forwards to <see cref="InvokeContextMenuCommand"/>.
        /// </summary>
        private AgentOperationResult InvokeStageContextMenu(AgentOperationRequest request) => InvokeContextMenuCommand(request);

        // ReSharper disable once CognitiveComplexity
        private AgentOperationResult InvokeContextMenuCommand(AgentOperationRequest request)
        {
            // Each surface handler stores the popup it opened here through ref, so the finally
            // block hides it even when item lookup fails or an exception is thrown after the menu
            // appeared.
            RibbonMenuContextPopup popupToDismiss = null;
            try
            {
                // Parsing also rejects a request that has neither a non-empty menu path nor a
                // command name, so the handlers below can rely on having one of them.
                if (!TryParseContextMenuInvokePayload(request, out var payload, out var failureCode))
                {
                    return AgentFailure(failureCode);
                }

                // Surface was trimmed during parsing and defaults to stage when the key is absent;
                // an empty string also maps to stage here, and case is ignored, so "Timeline"
                // matches while an unknown word yields context_menu_surface_unknown.
                var surface = string.IsNullOrWhiteSpace(payload.Surface) ? "stage" : payload.Surface.Trim().ToLowerInvariant();
                return surface switch
                {
                    "stage" => InvokeStageSurfaceContextMenu(payload, ref popupToDismiss),
                    "timeline" => InvokeTimelineSurfaceContextMenu(payload, ref popupToDismiss),
                    "storyboard" => InvokeStoryboardSurfaceContextMenu(payload, ref popupToDismiss),
                    _ => AgentFailure("context_menu_surface_unknown")
                };
            }
            catch (Exception ex)
            {
                // Any exception, whether from a handler or from command execution, becomes a
                // failed result carrying the exception type, message and copied Data instead of
                // propagating to the caller.
                Logger.LogError(ex, "AuthoringAgent authoring.invokeStageContextMenu failed");
                return new AgentOperationResult
                {
                    Succeeded = false,
                    FailureCode = "context_menu_invoke_failed",
                    ExceptionTypeName = ex.GetType().FullName,
                    ExceptionMessage = ex.Message,
                    ExceptionData = CopyExceptionData(ex)
                };
            }
            finally
            {
                // Runs after both the success and failure returns, so no context menu stays open
                // once the call ends.
                DismissAuthoringContextMenuSurfaces(popupToDismiss);
            }
        }

        private AgentOperationResult InvokeStageSurfaceContextMenu(ContextMenuInvokePayload payload, ref RibbonMenuContextPopup activePopup)
        {
            // The commit happens before the readiness checks, so it runs even when the request
            // later fails with one of the codes below.
            BaseCommand.SlideView?.Commit(true, true);

            if (projectProvider.CurrentSlide == null)
            {
                return AgentFailure("no_active_slide");
            }

            // An undo manager and a shape list on the current slide are both required before any
            // stage menu command is run.
            if (CommandBase.UndoManager == null || projectProvider.CurrentSlide.ActiveShapeManager?.Shapes == null)
            {
                return AgentFailure("editor_not_ready");
            }

            var stage = BaseCommand.Stage;
            if (stage == null)
            {
                return AgentFailure("no_stage");
            }

            // The helper either accepts the drop point or reports a failure code, which is passed
            // straight back to the caller.
            if (!TryGetStageDropClickPoint(stage, payload.DropClient, out var clickPt, out var clickFail))
            {
                return AgentFailure(clickFail);
            }

            // Invoke defaults the stage variant to slide, whereas snapshot defaults to auto; an
            // explicit variant that does not apply fails instead of falling back.
            var variant = string.IsNullOrWhiteSpace(payload.Variant) ? "slide" : payload.Variant.Trim();
            // On failure the out parameter leaves activePopup null, so the finally block has no
            // stage popup of its own to hide.
            if (!TryShowStageContextPopupForAutomation(stage, clickPt, variant, out activePopup, out _, out var showFail))
            {
                return AgentFailure(showFail);
            }

            return ExecuteContextMenuSelection(activePopup, payload);
        }

        private static AgentOperationResult InvokeTimelineSurfaceContextMenu(ContextMenuInvokePayload payload, ref RibbonMenuContextPopup activePopup)
        {
            var table = BaseCommand.TimelineTable;
            if (table == null)
            {
                return AgentFailure("timeline_not_available");
            }

            // The timeline table's client rectangle bounds the click point, the same way the
            // storyboard's does below.
            if (!TryGetRectangleClientClickPoint(table.ClientRectangle, payload.DropClient, out var pt, out var fail))
            {
                return AgentFailure(fail);
            }

            // The table opens the menu itself and exposes the last opened popup, which is read
            // back here; null means no menu came up at that point.
            table.ShowAutomationContextMenu(pt);
            activePopup = table.LastOpenedLayerContextMenuForAutomation;
            if (activePopup == null)
            {
                return AgentFailure("context_menu_popup_missing");
            }

            return ExecuteContextMenuSelection(activePopup, payload);
        }

        private static AgentOperationResult InvokeStoryboardSurfaceContextMenu(
            ContextMenuInvokePayload payload,
            ref RibbonMenuContextPopup activePopup)
        {
            if (!TryGetStoryBoard(out var sb))
            {
                return AgentFailure("storyboard_not_available");
            }

            if (!TryGetRectangleClientClickPoint(sb.ClientRectangle, payload.DropClient, out var pt, out var fail))
            {
                return AgentFailure(fail);
            }

            // Only "link" selects the link menu; any other or missing value opens the edit menu.
            var menu = string.IsNullOrWhiteSpace(payload.StoryboardMenu)
                ? "edit"
                : payload.StoryboardMenu.Trim().ToLowerInvariant();

            if (menu == "link")
            {
                // An unavailable link menu gets its own failure code, distinct from the edit
                // menu's show failure.
                if (!sb.TryShowAutomationLinkMenu(pt))
                {
                    return AgentFailure("storyboard_link_menu_unavailable");
                }

                activePopup = sb.LinkMenu;
            }
            else
            {
                if (!sb.ShowAutomationEditMenu(pt))
                {
                    return AgentFailure("context_menu_show_failed");
                }

                activePopup = sb.EditMenu;
            }

            if (activePopup == null)
            {
                return AgentFailure("context_menu_popup_missing");
            }

            return ExecuteContextMenuSelection(activePopup, payload);
        }

        private static AgentOperationResult ExecuteContextMenuSelection(RibbonMenuContextPopup popup, ContextMenuInvokePayload payload)
        {
            RibbonMenuItem item;
            // A non-empty menu path takes priority; the command name is only used when no path is
            // given.
            if (payload.MenuPath is { Count: > 0 })
            {
                // Path lookup starts at segment 0 among the popup's top-level items; see the
                // search method below for how captions are matched.
                item = TryFindRibbonMenuItemByPathSegments(popup.Menu.Items, payload.MenuPath, 0);
                if (item == null)
                {
                    return AgentFailure("context_menu_item_not_found");
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(payload.CommandName))
                {
                    return AgentFailure("command_name_required");
                }

                ICommand command;
                try
                {
                    // An unknown registration name surfaces as ArgumentOutOfRangeException, which
                    // is mapped to unknown_command; any other exception reaches the caller's outer
                    // catch.
                    command = Command.GetCommand(payload.CommandName);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return AgentFailure("unknown_command");
                }

                item = TryFindRibbonMenuItemForCommand(popup.Menu.Items, command);
                if (item == null)
                {
                    return AgentFailure("context_menu_item_not_found");
                }
            }

            // Hidden or disabled entries are refused, so a command is never run from an entry the
            // menu would not offer.
            if (!item.Visible || !item.Enabled)
            {
                return AgentFailure("context_menu_item_disabled");
            }

            // A found entry that has no command is reported as not found, since there is nothing
            // to run.
            if (item.Command == null)
            {
                return AgentFailure("context_menu_item_not_found");
            }

            // The menu item itself is passed as the command parameter.
            item.Command.Execute(item);
            return new AgentOperationResult { Succeeded = true };
        }

        private AgentOperationResult ExecuteContextMenuSnapshot(AgentOperationRequest request)
        {
            // Same role as in InvokeContextMenuCommand: whichever popup the chosen surface opened
            // is hidden in the finally block.
            RibbonMenuContextPopup popupToDismiss = null;
            try
            {
                // A null request and blank JSON both fail here, before any parsing.
                if (string.IsNullOrWhiteSpace(request?.PayloadJson))
                {
                    return AgentFailure("invalid_payload_json");
                }

                JObject o;
                try
                {
                    o = JObject.Parse(request.PayloadJson);
                }
                catch (Exception jsonEx)
                {
                    Logger.LogWarning(jsonEx, "AuthoringAgent contextMenu.snapshot invalid JSON");
                    return AgentFailure("invalid_payload_json");
                }

                // Unlike invoke, snapshot has no default surface, so a missing or blank value
                // fails; each key is read in camelCase first, then PascalCase.
                var surfaceRaw = ((string)o["surface"] ?? (string)o["Surface"] ?? string.Empty).Trim().ToLowerInvariant();
                if (string.IsNullOrEmpty(surfaceRaw))
                {
                    return AgentFailure("context_menu_surface_required");
                }

                // The drop point is optional; when it is absent each surface picks its own default
                // click point.
                if (!TryParseOptionalStageDropClient(o, out var dropClient, out var dropFail))
                {
                    return AgentFailure(dropFail);
                }

                var variant = (string)o["variant"] ?? (string)o["Variant"];
                var storyboardMenuRaw = (string)o["storyboardMenu"] ?? (string)o["StoryboardMenu"];
                var storyboardMenu = string.IsNullOrWhiteSpace(storyboardMenuRaw)
                    ? "edit"
                    : storyboardMenuRaw.Trim().ToLowerInvariant();

                // Every surface sets both anchors before showing its menu and returns early on
                // failure, so a successful snapshot always carries them.
                int? anchorX = null;
                int? anchorY = null;
                string resolvedStageVariant = null;

                RibbonMenuContextPopup popup;
                switch (surfaceRaw)
                {
                    case "stage":
                    {
                        BaseCommand.SlideView?.Commit(true, true);

                        if (projectProvider.CurrentSlide == null)
                        {
                            return AgentFailure("no_active_slide");
                        }

                        if (CommandBase.UndoManager == null || projectProvider.CurrentSlide.ActiveShapeManager?.Shapes == null)
                        {
                            return AgentFailure("editor_not_ready");
                        }

                        var stage = BaseCommand.Stage;
                        if (stage == null)
                        {
                            return AgentFailure("no_stage");
                        }

                        if (!TryGetStageDropClickPoint(stage, dropClient, out var clickPt, out var clickFail))
                        {
                            return AgentFailure(clickFail);
                        }

                        anchorX = clickPt.X;
                        anchorY = clickPt.Y;
                        // Snapshot defaults to auto, unlike invoke, and reports the menu actually
                        // picked in resolvedStageVariant.
                        var vReq = string.IsNullOrWhiteSpace(variant) ? "auto" : variant.Trim();
                        if (!TryShowStageContextPopupForAutomation(stage, clickPt, vReq, out popup, out resolvedStageVariant, out var showFail))
                        {
                            return AgentFailure(showFail);
                        }

                        // Assigned only after a successful show; a failed show returns while
                        // popupToDismiss is still null.
                        popupToDismiss = popup;
                        break;
                    }
                    case "timeline":
                    {
                        var table = BaseCommand.TimelineTable;
                        if (table == null)
                        {
                            return AgentFailure("timeline_not_available");
                        }

                        if (!TryGetRectangleClientClickPoint(table.ClientRectangle, dropClient, out var pt, out var fail))
                        {
                            return AgentFailure(fail);
                        }

                        anchorX = pt.X;
                        anchorY = pt.Y;
                        // No null check follows in this case; the shared check after the switch
                        // reports a missing popup.
                        table.ShowAutomationContextMenu(pt);
                        popup = table.LastOpenedLayerContextMenuForAutomation;
                        popupToDismiss = popup;
                        break;
                    }
                    case "storyboard":
                    {
                        if (!TryGetStoryBoard(out var sb))
                        {
                            return AgentFailure("storyboard_not_available");
                        }

                        if (!TryGetRectangleClientClickPoint(sb.ClientRectangle, dropClient, out var pt, out var fail))
                        {
                            return AgentFailure(fail);
                        }

                        anchorX = pt.X;
                        anchorY = pt.Y;

                        if (storyboardMenu == "link")
                        {
                            if (!sb.TryShowAutomationLinkMenu(pt))
                            {
                                return AgentFailure("storyboard_link_menu_unavailable");
                            }

                            popup = sb.LinkMenu;
                        }
                        else
                        {
                            if (!sb.ShowAutomationEditMenu(pt))
                            {
                                return AgentFailure("context_menu_show_failed");
                            }

                            popup = sb.EditMenu;
                        }

                        popupToDismiss = popup;
                        break;
                    }
                    default:
                        return AgentFailure("context_menu_surface_unknown");
                }

                // Reached for all three surfaces; a popup that could not be read back fails here,
                // after the anchors were computed.
                if (popup == null)
                {
                    return AgentFailure("context_menu_popup_missing");
                }

                var items = new List<ContextMenuItemDto>();
                // Rows start with an empty path prefix at depth 0 and are capped at
                // ContextMenuSnapshotMaxRows.
                CollectContextMenuSnapshotRows(popup.Menu.Items, items, string.Empty, 0, ContextMenuSnapshotMaxRows);

                // Variant echoes the raw request, possibly empty, while ResolvedStageVariant holds
                // slide, motionPath or layerMove for the stage and stays empty for the other
                // surfaces.
                return new AgentOperationResult
                {
                    Succeeded = true,
                    ContextMenuSnapshot = new ContextMenuSnapshotDto
                    {
                        Surface = surfaceRaw,
                        Variant = variant ?? string.Empty,
                        StoryboardMenu = surfaceRaw == "storyboard" ? storyboardMenu : string.Empty,
                        AnchorClientX = anchorX,
                        AnchorClientY = anchorY,
                        ResolvedStageVariant = resolvedStageVariant ?? string.Empty,
                        Items = items
                    }
                };
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "AuthoringAgent contextMenu.snapshot failed");
                return new AgentOperationResult
                {
                    Succeeded = false,
                    FailureCode = "context_menu_snapshot_failed",
                    ExceptionTypeName = ex.GetType().FullName,
                    ExceptionMessage = ex.Message,
                    ExceptionData = CopyExceptionData(ex)
                };
            }
            finally
            {
                DismissAuthoringContextMenuSurfaces(popupToDismiss);
            }
        }

        private static bool TryParseContextMenuInvokePayload(
            AgentOperationRequest request,
            out ContextMenuInvokePayload payload,
            out string failureCode)
        {
            payload = null;
            failureCode = null;
            if (string.IsNullOrWhiteSpace(request?.PayloadJson))
            {
                failureCode = "invalid_payload_json";
                return false;
            }

            try
            {
                // Parse errors, including JSON that is not an object, land in the catch below and
                // become invalid_payload_json.
                var o = JObject.Parse(request.PayloadJson);
                // Each field accepts a camelCase key, then a PascalCase one, and the command name
                // also accepts "name"; CommandName and Surface are trimmed, while Variant and
                // StoryboardMenu are kept raw.
                payload = new ContextMenuInvokePayload
                {
                    CommandName = ((string)o["commandName"] ?? (string)o["name"] ?? (string)o["CommandName"])?.Trim(),
                    Surface = ((string)o["surface"] ?? (string)o["Surface"] ?? "stage").Trim(),
                    Variant = (string)o["variant"] ?? (string)o["Variant"],
                    StoryboardMenu = (string)o["storyboardMenu"] ?? (string)o["StoryboardMenu"]
                };

                if (!TryParseOptionalStageDropClient(o, out var parsedClient, out failureCode))
                {
                    return false;
                }

                payload.DropClient = parsedClient;

                // Path entries are converted with ToString and trimmed, and blank entries are
                // dropped, so [" Edit ", "", "Copy"] becomes ["Edit", "Copy"].
                if ((o["menuPath"] ?? o["MenuPath"]) is JArray mp)
                {
                    payload.MenuPath = mp.Select(t => t.ToString().Trim()).Where(s => s.Length > 0).ToList();
                }

                // A path that ends up empty after filtering counts as absent, so a command name is
                // then required.
                if (payload.MenuPath is not { Count: > 0 } && string.IsNullOrWhiteSpace(payload.CommandName))
                {
                    failureCode = "command_name_required";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent context menu invoke invalid PayloadJson");
                failureCode = "invalid_payload_json";
                return false;
            }
        }

        private static bool TryGetStoryBoard(out StoryBoard storyBoard)
        {
            storyBoard = null;
            // The storyboard is only reachable through the main form when that form is an
            // exMainForm.
            if (BaseCommand.MainForm is not exMainForm main)
            {
                return false;
            }

            storyBoard = main.StoryBoard;
            return storyBoard != null;
        }

        private static bool TryGetRectangleClientClickPoint(
            Rectangle bounds,
            Point? clientOverride,
            out Point clientPoint,
            out string failureCode)
        {
            clientPoint = default;
            failureCode = null;
            // A surface with zero width or height cannot anchor a click, so it fails before any
            // drop point is checked.
            if (bounds.Width < 1 || bounds.Height < 1)
            {
                failureCode = "anchor_surface_not_ready";
                return false;
            }

            if (clientOverride.HasValue)
            {
                var o = clientOverride.Value;
                // Rectangle.Contains treats the right and bottom edges as outside: for bounds (0,
                // 0, 300, 200), the point (299, 199) is accepted and (300, 50) is rejected.
                if (!bounds.Contains(o))
                {
                    failureCode = "drop_point_out_of_bounds";
                    return false;
                }

                clientPoint = o;
                return true;
            }

            // The default is the centre, using integer division: bounds (10, 20, 301, 201) give
            // (10 + 150, 20 + 100) = (160, 120).
            clientPoint = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            return true;
        }

        private static bool TryShowStageContextPopupForAutomation(
            Stage stage,
            Point clientPoint,
            string variantRequest,
            out RibbonMenuContextPopup popup,
            out string resolvedVariant,
            out string failureCode)
        {
            popup = null;
            resolvedVariant = null;
            failureCode = null;
            // Variant matching ignores case and surrounding spaces; empty, slide and default all
            // pick the slide menu.
            var v = (variantRequest ?? string.Empty).Trim().ToLowerInvariant();

            if (v.Length == 0 || v == "slide" || v == "default")
            {
                resolvedVariant = "slide";
                // ReSharper disable once InvertIf
                if (!stage.ContextPopup.CanShowStandaloneForAuthoringAutomation(stage, clientPoint, false))
                {
                    failureCode = "context_menu_show_failed";
                    return false;
                }

                popup = stage.ContextPopup;
                return true;
            }

            if (v is "motionpath" or "motion_path")
            {
                // The motion-path menu applies only when the slide has a non-empty selection made
                // up entirely of motion paths; a mixed selection fails as not applicable.
                var slide = stage.Slide;
                var selection = slide?.SelectedShapes;
                if (selection is not { Count: > 0 } || !selection.All(s => s is IMotionPath))
                {
                    failureCode = "stage_variant_not_applicable";
                    return false;
                }

                resolvedVariant = "motionPath";
                if (!stage.MotionPathContextPopup.CanShowStandaloneForAuthoringAutomation(stage, clientPoint, false))
                {
                    failureCode = "context_menu_show_failed";
                    return false;
                }

                popup = stage.MotionPathContextPopup;
                return true;
            }

            if (v is "layermove" or "layer_move")
            {
                // The layer-move menu requires the stage to be mid-drag, with a focused layer that
                // is itself moving.
                if (!stage.Layers.IsDragging || stage.FocusedLayer == null || !stage.FocusedLayer.IsMoving)
                {
                    failureCode = "stage_variant_not_applicable";
                    return false;
                }

                resolvedVariant = "layerMove";
                if (!stage.MoveContextPopup.CanShowStandaloneForAuthoringAutomation(stage, clientPoint, false))
                {
                    failureCode = "context_menu_show_failed";
                    return false;
                }

                popup = stage.MoveContextPopup;
                return true;
            }

            // "auto" shows the menu a right click on the stage shows: the motion-path menu first,
            // then the layer-move menu, and finally the slide menu. Unlike explicit variants, it
            // never fails as not applicable.
            if (v == "auto")
            {
                var chosen = stage.ChooseContextPopup();
                // The variant name is derived by comparing the chosen popup with the stage's two
                // special popups; any other popup is reported as slide.
                resolvedVariant = chosen == stage.MotionPathContextPopup ? "motionPath" : chosen == stage.MoveContextPopup ? "layerMove" : "slide";
                if (!chosen.CanShowStandaloneForAuthoringAutomation(stage, clientPoint, false))
                {
                    failureCode = "context_menu_show_failed";
                    return false;
                }

                popup = chosen;
                return true;
            }

            // Any other word, such as "shape", fails as invalid_stage_variant.
            failureCode = "invalid_stage_variant";
            return false;
        }

        private static void DismissAuthoringContextMenuSurfaces(RibbonMenuContextPopup primaryPopup)
        {
            // Each dismissal step has its own try, so one that throws does not skip the later
            // ones; failures are only logged.
            try
            {
                primaryPopup?.HidePopup();
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent primary context popup HidePopup failed");
            }

            try
            {
                // The timeline's last opened menu is hidden on every call, whichever surface was
                // used.
                BaseCommand.TimelineTable?.LastOpenedLayerContextMenuForAutomation?.HidePopup();
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent timeline context popup HidePopup failed");
            }

            try
            {
                // A main form that is not a RibbonForm makes the cast throw, which the catch logs;
                // a null current form just skips this step.
                var ribbon = ((RibbonForm)MainFormBase.Current)?.Ribbon;
                if (ribbon != null)
                {
                    ribbon.CloseAllPopups();
                    ribbon.HideAllPopups();
                }
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent CustomRibbon popup dismiss failed");
            }

            try
            {
                // WM_CANCELMODE is the Windows message that asks for modes such as mouse capture
                // to be cancelled.
                Zaldaren.Runtime.InteropServices.user32.PostMessage(IntPtr.Zero, Zaldaren.Runtime.InteropServices.Messages.WM_CANCELMODE, 0, 0);
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent WM_CANCELMODE post failed");
            }

            try
            {
                // An Escape key press follows as a further way to close any menu still open.
                Zaldaren.Runtime.InteropServices.user32.PressEsc();
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent PressEsc failed");
            }

            try
            {
                // DoEvents pumps pending messages, so the hide requests and the posted message are
                // processed before the agent call returns.
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent DoEvents after context menu dismiss failed");
            }
        }

        private static void CollectContextMenuSnapshotRows(
            WidgetCollection items,
            List<ContextMenuItemDto> sink,
            string pathPrefix,
            int depth,
            int maxRows)
        {
            // The row cap is checked before each widget and at most one row is added per widget,
            // so the list never grows past maxRows, and remaining siblings and ancestors stop too.
            foreach (WidgetBase w in items)
            {
                if (sink.Count >= maxRows)
                {
                    return;
                }

                var caption = GetMenuWidgetCaption(w);
                // Paths join captions with '|', so an item Copy under a submenu Edit gets the path
                // "Edit|Copy" at depth 1.
                var path = string.IsNullOrEmpty(pathPrefix) ? caption : $"{pathPrefix}|{caption}";

                // Only RibbonMenuItem widgets become rows; other containers still contribute their
                // caption to the paths of the items below them.
                if (w is RibbonMenuItem rmi)
                {
                    var cmd = rmi.Command;
                    sink.Add(new ContextMenuItemDto
                    {
                        Path = path,
                        Text = caption,
                        RegistrationName = TryGetCommandRegistrationName(cmd),
                        CommandTypeName = cmd?.GetType().FullName,
                        Enabled = rmi.Enabled,
                        Visible = rmi.Visible,
                        Depth = depth
                    });
                }

                // Menu-item children are recursed into followed by continue, so a widget matching
                // both container patterns is not walked twice.
                if (w is Zaldaren.Ribbon.Items.Menuing.MenuItem { Items: { Count: > 0 } } menu)
                {
                    CollectContextMenuSnapshotRows(menu.Items, sink, path, depth + 1, maxRows);
                    continue;
                }

                if (w is ParentWidgetBase { Items: { Count: > 0 } } parent)
                {
                    CollectContextMenuSnapshotRows(parent.Items, sink, path, depth + 1, maxRows);
                }
            }
        }

        private static string GetMenuWidgetCaption(WidgetBase widget)
        {
            if (widget == null)
            {
                return string.Empty;
            }

            // Text made only of spaces is not empty, so it yields an empty caption rather than
            // falling back to the command text.
            if (!string.IsNullOrEmpty(widget.Text))
            {
                return widget.Text.Trim();
            }

            if (widget is RibbonMenuItem ribbonItem && ribbonItem.Command is CommandBase cb)
            {
                return cb.Text?.Trim() ?? string.Empty;
            }

            // Reached only when the text is empty and there is no CommandBase command; a
            // CommandBase with empty text returns an empty caption instead.
            return widget.GetType().Name;
        }

        private static string TryGetCommandRegistrationName(ICommand command)
        {
            if (command == null)
            {
                return null;
            }

            try
            {
                // CommandBase instances are named from the instance, other commands from their
                // type; any exception yields null, so one command that cannot be named does not
                // abort the snapshot.
                return command is CommandBase cb ? CommandAttribute.GetName(cb) : CommandAttribute.GetName(command.GetType());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Segment path uses <see cref="GetMenuWidgetCaption"/> (same strings returned from <c>contextMenu.snapshot</c> <c>path</c> values).
        /// </summary>
        private static RibbonMenuItem TryFindRibbonMenuItemByPathSegments(WidgetCollection items, IReadOnlyList<string> segments, int segmentIndex)
        {
            // Running out of segments returns null, so an empty segment list never matches
            // anything.
            if (segments == null || segmentIndex >= segments.Count)
            {
                return null;
            }

            foreach (WidgetBase w in items)
            {
                // Captions are already trimmed and the segment is trimmed here, and the comparison
                // ignores case, so the segment " copy " matches the caption "Copy".
                if (!GetMenuWidgetCaption(w).Equals(segments[segmentIndex].Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                if (segmentIndex == segments.Count - 1)
                {
                    // The final segment must name a RibbonMenuItem. Any other widget with that
                    // caption is skipped here, and the search moves on to later siblings.
                    if (w is RibbonMenuItem match)
                    {
                        return match;
                    }

                    continue;
                }

                // A matching caption that is not the last segment is descended into; if that
                // subtree has no match, the loop continues with later siblings that share the
                // caption.
                if (w is Zaldaren.Ribbon.Items.Menuing.MenuItem { Items: { Count: > 0 } } sub)
                {
                    var found = TryFindRibbonMenuItemByPathSegments(sub.Items, segments, segmentIndex + 1);
                    if (found != null)
                    {
                        return found;
                    }
                }

                // Generic parent widgets are searched as well, after any menu-item children.
                if (w is ParentWidgetBase { Items: { Count: > 0 } } p2)
                {
                    var found2 = TryFindRibbonMenuItemByPathSegments(p2.Items, segments, segmentIndex + 1);
                    if (found2 != null)
                    {
                        return found2;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The Lazy's factory runs on the first access of Value, so the service is resolved only
        /// when a trigger operation needs it.
        /// </summary>
        private ITriggerAutomationService TriggerAutomationService => triggerAutomationService.Value;
    }
}
