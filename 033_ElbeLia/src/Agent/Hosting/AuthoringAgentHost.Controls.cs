/*
 * Carries out agent requests against the editor's slide layers, timeline and triggers, and turns
 * each request's JSON payload into calls on live editor services that end in an
 * AgentOperationResult. Most handlers follow the same order: check that the target service exists,
 * parse PayloadJson into a JObject, read fields under several accepted key spellings, resolve
 * GUIDs to live objects, then call the service inside a try/catch that turns an exception into a
 * failure code plus the exception's type, message and data. Slide-layer handlers use the instance
 * fields slideLayerController and slideLayerSelection. Timeline handlers are static and read
 * ProjectFile.TimelineService and BaseCommand.TimelineTable, and those that change the timeline
 * call InvalidateTimelineChrome after the service call succeeds. Trigger handlers pass their work
 * to TriggerAutomationService and forward any failure code it gives back.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Automation;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElbeLia.Agent.Hosting;

public sealed partial class AuthoringAgentHost
{
    /// <summary>
    /// Checks run in a fixed order: layer manager, payload, JSON, the "visible" flag, then layer
    /// GUIDs. Every GUID is resolved before SetVisibility is called, so one unknown GUID fails the
    /// whole request with layer_not_found and SetVisibility is never reached.
    /// </summary>
    private AgentOperationResult SlideLayersSetVisibility(AgentOperationRequest request)
    {
        var manager = slideLayerController.Selected;
        if (manager == null) return AgentFailure("layers_panel_unavailable");
        if (string.IsNullOrWhiteSpace(request.PayloadJson)) return AgentFailure("missing_payload");

        JObject obj;
        try
        {
            obj = JObject.Parse(request.PayloadJson);
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogWarning(ex, "AuthoringAgent slideLayers.setVisibility invalid PayloadJson");
            return AgentFailure("invalid_payload_json");
        }

        // Only these two spellings are read. A key that is present but holds JSON null counts as
        // missing.
        var visTok = obj["visible"] ?? obj["Visible"];
        if (visTok == null || visTok.Type == JTokenType.Null)
            return AgentFailure("visible_required");

        bool visible;
        try
        {
            // If the token cannot be converted to bool, the exception is caught and reported with
            // the same code as a missing value.
            visible = visTok.Value<bool>();
        }
        catch
        {
            return AgentFailure("visible_required");
        }

        // With allowEmpty false, a payload that has none of the GUID keys fails inside the helper
        // with layer_guid_required.
        if (!TryCollectLayerGuidsFromPayload(obj, false, out var guids, out var parseErr))
            return AgentFailure(parseErr!);

        // The helper accepts an empty array such as "layerGuids": [], so this check catches a
        // request that names no layer.
        if (guids.Count == 0)
            return AgentFailure("layer_guid_required");

        var layers = new List<ISlideLayer>();
        // Duplicate GUIDs are not removed, so the same layer is added to the list once for each
        // time it appears.
        foreach (var g in guids)
        {
            var layer = FindSlideLayer(manager, g);
            if (layer == null) return AgentFailure("layer_not_found");
            layers.Add(layer);
        }

        try
        {
            // An exception from the manager does not propagate. It is logged and returned as
            // slide_layers_visibility_failed with its details copied.
            manager.SetVisibility(layers, visible);
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent slideLayers.setVisibility failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "slide_layers_visibility_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// The move operation is read from "operation", "Operation" or "move". Layer GUIDs are optional
    /// here: when none are given, the layers currently selected in slideLayerSelection are moved
    /// instead.
    /// </summary>
    private AgentOperationResult SlideLayersMove(AgentOperationRequest request)
    {
        var manager = slideLayerController.Selected;
        if (manager == null) return AgentFailure("layers_panel_unavailable");
        if (string.IsNullOrWhiteSpace(request.PayloadJson)) return AgentFailure("missing_payload");

        JObject obj;
        try
        {
            obj = JObject.Parse(request.PayloadJson);
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogWarning(ex, "AuthoringAgent slideLayers.move invalid PayloadJson");
            return AgentFailure("invalid_payload_json");
        }

        var opStr = (obj["operation"] ?? obj["Operation"] ?? obj["move"])?.Value<string>();
        if (string.IsNullOrWhiteSpace(opStr))
            return AgentFailure("operation_required");

        // Parsing ignores case and surrounding whitespace, and a name that is not a defined enum
        // member gives operation_unknown.
        if (!TryParseSlideLayerMoveOperation(opStr, out var moveOp))
            return AgentFailure("operation_unknown");

        // allowEmpty is true, so a payload with no GUID keys succeeds with an empty list and
        // control falls through to the selection branch below.
        if (!TryCollectLayerGuidsFromPayload(obj, true, out var guids, out var parseErr))
            return AgentFailure(parseErr!);

        var layers = new List<ISlideLayer>();
        if (guids.Count > 0)
        {
            // Explicit GUIDs are strict: one that matches no layer fails the request before any
            // move happens.
            foreach (var g in guids)
            {
                var layer = FindSlideLayer(manager, g);
                if (layer == null) return AgentFailure("layer_not_found");
                layers.Add(layer);
            }
        }
        else
        {
            // A null selection is treated as empty. Selected items whose Guid matches no layer of
            // the manager are skipped silently rather than failing the request.
            foreach (var tm in slideLayerSelection.Selected ?? Enumerable.Empty<ITimeManager>())
            {
                var layer = FindSlideLayer(manager, tm.Guid);
                if (layer != null) layers.Add(layer);
            }

            // This fails only when nothing in the selection maps to a layer of the current
            // manager.
            if (layers.Count == 0)
                return AgentFailure("layer_move_none_applicable");
        }

        try
        {
            manager.MoveItems(moveOp, layers);
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent slideLayers.move failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "slide_layers_move_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// The dim flag is applied to the manager as a whole, so no layer GUIDs are read. Parsing
    /// follows the same rules as the visibility flag.
    /// </summary>
    private AgentOperationResult SlideLayersSetDim(AgentOperationRequest request)
    {
        var manager = slideLayerController.Selected;
        if (manager == null) return AgentFailure("layers_panel_unavailable");
        if (string.IsNullOrWhiteSpace(request.PayloadJson)) return AgentFailure("missing_payload");

        JObject obj;
        try
        {
            obj = JObject.Parse(request.PayloadJson);
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogWarning(ex, "AuthoringAgent slideLayers.setDim invalid PayloadJson");
            return AgentFailure("invalid_payload_json");
        }

        var dimTok = obj["dim"] ?? obj["Dim"];
        // Both a missing key and a JSON null value count as absent.
        if (dimTok == null || dimTok.Type == JTokenType.Null)
            return AgentFailure("dim_required");

        bool dim;
        try
        {
            dim = dimTok.Value<bool>();
        }
        catch
        {
            return AgentFailure("dim_required");
        }

        try
        {
            // An exception here is logged and returned as slide_layers_set_dim_failed along with
            // the exception details.
            manager.SetDim(dim);
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent slideLayers.setDim failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "slide_layers_set_dim_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Collects the layer GUIDs from a payload. A JArray under one of the array keys takes priority
    /// over the single-GUID keys. For example, {"layerGuids": [], "guid": "…"} returns true with
    /// zero GUIDs and ignores "guid". The first element that fails to parse returns guid_invalid
    /// and leaves guids partly filled. With no keys present at all, the result depends only on
    /// allowEmpty.
    /// </summary>
    private static bool TryCollectLayerGuidsFromPayload(JObject o, bool allowEmpty, out List<Guid> guids, out string? failureCode)
    {
        guids = [];
        failureCode = null;
        // The ?? chain picks the first key that is present, even if its value is not an array.
        // With "layerGuids": "x" and a valid "layerIds" array, the string is chosen, the JArray
        // test fails, "layerIds" is never read, and the code moves on to the single-GUID keys.
        var arr = o["layerGuids"] ?? o["LayerGuids"] ?? o["layerIds"] ?? o["LayerIds"];
        if (arr is JArray jArr)
        {
            foreach (var el in jArr)
            {
                if (!TryParseGuidToken(el, out var g)) { failureCode = "guid_invalid"; return false; }
                guids.Add(g);
            }

            return true;
        }

        // A single GUID is accepted under any of four keys. A JSON null here is treated as absent.
        var single = o["layerGuid"] ?? o["LayerGuid"] ?? o["guid"] ?? o["Guid"];
        if (single != null && single.Type != JTokenType.Null)
        {
            if (!TryParseGuidToken(single, out var g)) { failureCode = "guid_invalid"; return false; }
            guids.Add(g);
            return true;
        }

        // Reached only when neither an array nor a single GUID was found.
        if (!allowEmpty)
        {
            failureCode = "layer_guid_required";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Scans the manager's layers in order and returns the first whose Identifier equals the GUID,
    /// or null if none does.
    /// </summary>
    private static ISlideLayer? FindSlideLayer(ISlideLayerManager manager, Guid layerGuid)
    {
        foreach (var l in manager.SlideLayers)
        {
            if (l.Identifier == layerGuid) return l;
        }

        return null;
    }

    /// <summary>
    /// Input is trimmed and matched ignoring case. The IsDefined check rejects numeric strings that
    /// Enum.TryParse would otherwise accept: "99" parses, but fails here unless 99 is a defined
    /// member.
    /// </summary>
    private static bool TryParseSlideLayerMoveOperation(string s, out SlideLayerMoveOperation op)
    {
        op = default;
        if (string.IsNullOrWhiteSpace(s)) return false;
        return Enum.TryParse<SlideLayerMoveOperation>(s.Trim(), true, out op)
               && Enum.IsDefined(typeof(SlideLayerMoveOperation), op);
    }

    private static void InvalidateTimelineChrome()
    {
        // Does nothing when there is no slide view or it has no timeline.
        BaseCommand.SlideView?.Timeline?.Invalidate(true);
    }

    /// <summary>
    /// Moves the playhead to a non-negative whole number of milliseconds, read from the first key
    /// present in the list below. For example, {"time": 1500} calls SetCurrentTime(1500, true).
    /// </summary>
    private static AgentOperationResult TimelineSetPlayhead(AgentOperationRequest request)
    {
        var timeline = ProjectFile.TimelineService;
        if (timeline == null) return AgentFailure("timeline_unavailable");
        if (string.IsNullOrWhiteSpace(request.PayloadJson)) return AgentFailure("missing_payload");

        JObject obj;
        try
        {
            obj = JObject.Parse(request.PayloadJson);
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogWarning(ex, "AuthoringAgent timeline.setPlayhead invalid PayloadJson");
            return AgentFailure("invalid_payload_json");
        }

        // The order sets precedence: if both "timeMs" and "time" are present, "timeMs" wins. No
        // upper bound is checked here.
        var tok = obj["timeMs"] ?? obj["currentTimeMs"] ?? obj["TimeMs"] ?? obj["CurrentTimeMs"] ?? obj["time"] ?? obj["Time"];
        if (tok == null || tok.Type == JTokenType.Null)
            return AgentFailure("timeMs_required");

        int timeMs;
        try
        {
            // A non-numeric string, or a number outside the int range, fails conversion and is
            // reported as timeMs_invalid.
            timeMs = tok.Value<int>();
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogWarning(ex, "AuthoringAgent timeline.setPlayhead could not parse time");
            return AgentFailure("timeMs_invalid");
        }

        // Negative times are rejected before the timeline service is called.
        if (timeMs < 0)
            return AgentFailure("timeMs_invalid");

        try
        {
            timeline.SetCurrentTime(timeMs, true);
            // The timeline is invalidated only after SetCurrentTime returns without throwing.
            InvalidateTimelineChrome();
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent timeline.setPlayhead failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "set_playhead_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Takes no payload; the zoom step is left entirely to the timeline service.
    /// </summary>
    private static AgentOperationResult TimelineZoomIn()
    {
        var timeline = ProjectFile.TimelineService;
        if (timeline == null) return AgentFailure("timeline_unavailable");
        try
        {
            timeline.ZoomIn();
            InvalidateTimelineChrome();
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent timeline.zoomIn failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "zoom_in_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Mirrors TimelineZoomIn, except that it calls ZoomOut and reports zoom_out_failed.
    /// </summary>
    private static AgentOperationResult TimelineZoomOut()
    {
        var timeline = ProjectFile.TimelineService;
        if (timeline == null) return AgentFailure("timeline_unavailable");
        try
        {
            timeline.ZoomOut();
            InvalidateTimelineChrome();
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent timeline.zoomOut failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "zoom_out_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Fits the timeline into a viewport width that, by default, is the table control's client
    /// width minus the timeline's panel width. For example, 900 − 250 gives 650. The payload is
    /// optional and may override the width under any of four keys.
    /// </summary>
    private static AgentOperationResult TimelineZoomToFit(AgentOperationRequest request)
    {
        var timeline = ProjectFile.TimelineService;
        var tableCtrl = BaseCommand.TimelineTable;
        if (timeline == null || tableCtrl == null) return AgentFailure("timeline_unavailable");

        var viewport = tableCtrl.ClientRectangle.Width - timeline.PanelWidth;
        // With no payload, the computed default is used without change.
        if (!string.IsNullOrWhiteSpace(request.PayloadJson))
        {
            try
            {
                var obj = JObject.Parse(request.PayloadJson);
                var w = obj["viewportWidth"] ?? obj["ViewportWidth"] ?? obj["width"] ?? obj["Width"];
                if (w != null && w.Type != JTokenType.Null)
                    viewport = w.Value<int>();
            }
            catch (Exception ex)
            {
                AuthoringAgentHost.Logger.LogWarning(ex, "AuthoringAgent timeline.zoomToFit invalid PayloadJson");
                return AgentFailure("invalid_payload_json");
            }
        }

        // This check also covers the computed default: a table 200 wide with a panel 250 wide
        // gives −50 and fails.
        if (viewport <= 0)
            return AgentFailure("viewportWidth_invalid");

        try
        {
            timeline.ZoomToFit(viewport);
            InvalidateTimelineChrome();
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent timeline.zoomToFit failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "zoom_to_fit_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Selects timeline rows by GUID. An array under one of the four array keys is used if present;
    /// otherwise a single GUID is required. Every GUID must match an existing row before the
    /// selection changes.
    /// </summary>
    private static AgentOperationResult TimelineSelectItems(AgentOperationRequest request)
    {
        var timeline = ProjectFile.TimelineService;
        var manager = timeline?.TimeManager;
        var tableCtrl = BaseCommand.TimelineTable;
        if (timeline == null || manager == null || tableCtrl == null)
            return AgentFailure("timeline_unavailable");

        if (string.IsNullOrWhiteSpace(request.PayloadJson))
            return AgentFailure("missing_payload");

        JObject obj;
        try
        {
            obj = JObject.Parse(request.PayloadJson);
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogWarning(ex, "AuthoringAgent timeline.selectItems invalid PayloadJson");
            return AgentFailure("invalid_payload_json");
        }

        var targetGuids = new List<Guid>();
        var arr = obj["itemGuids"] ?? obj["ItemGuids"] ?? obj["guids"] ?? obj["Guids"];
        // An empty array passes here. It skips the loop, resolves nothing, and Select is later
        // called with an empty list.
        if (arr is JArray jArr)
        {
            foreach (var el in jArr)
            {
                if (!TryParseGuidToken(el, out var g))
                    return AgentFailure("guid_invalid");
                targetGuids.Add(g);
            }
        }
        else
        {
            var single = obj["itemGuid"] ?? obj["ItemGuid"] ?? obj["guid"] ?? obj["Guid"];
            if (single == null || single.Type == JTokenType.Null)
                return AgentFailure("itemGuids_required");
            if (!TryParseGuidToken(single, out var g1))
                return AgentFailure("guid_invalid");
            targetGuids.Add(g1);
        }

        IList<ITime> rows;
        try
        {
            // GetChildrenAsITime(true) supplies the flat set of rows that the GUIDs are matched
            // against. If it throws, the failure gets its own code.
            rows = manager.GetChildrenAsITime(true);
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent timeline.selectItems enumeration failed");
            return AgentFailure("timeline_enumeration_failed");
        }

        var resolved = new List<ITime>();
        foreach (var id in targetGuids)
        {
            // Each id is looked up with a linear search. The first id with no match fails the
            // whole request before any selection is made.
            var match = rows.FirstOrDefault(t => t.Guid == id);
            if (match == null)
                return AgentFailure("timeline_item_not_found");
            resolved.Add(match);
        }

        // Repeated GUIDs are collapsed, keeping the order of first appearance: [A, B, A] becomes
        // [A, B].
        resolved = resolved.GroupBy(t => t.Guid).Select(g => g.First()).ToList();

        try
        {
            // The selection is applied through the table control with
            // TimeSelectionReason.MouseDown as the reason.
            tableCtrl.Select(resolved, TimeSelectionReason.MouseDown);
            InvalidateTimelineChrome();
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent timeline.selectItems failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "timeline_select_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Builds a read-only description of the timeline and never returns a failure. An invalid
    /// payload is only logged, and includeAll then stays false. request may be null, which the ?.
    /// guard allows.
    /// </summary>
    private static TimelineSnapshotDto BuildTimelineSnapshot(AgentOperationRequest request)
    {
        var timeline = ProjectFile.TimelineService;
        if (timeline == null)
            return new TimelineSnapshotDto { TimelineAvailable = false };

        var includeAll = false;
        if (!string.IsNullOrWhiteSpace(request?.PayloadJson))
        {
            try
            {
                var o = JObject.Parse(request.PayloadJson);
                // A missing or null flag casts to a null bool? and defaults to false. A token that
                // cannot cast throws, and the exception is caught below.
                includeAll = ((bool?)(o["includeAllItems"] ?? o["IncludeAllItems"])).GetValueOrDefault();
            }
            catch (Exception ex)
            {
                AuthoringAgentHost.Logger.LogWarning(ex, "AuthoringAgent timeline.snapshot invalid PayloadJson");
            }
        }

        // Lists start as empty arrays and counts as zero, so the returned DTO carries no null
        // lists even if the method returns early.
        var dto = new TimelineSnapshotDto
        {
            TimelineAvailable = true,
            CurrentTimeMs = timeline.CurrentTime,
            CellWidth = timeline.CellWidth,
            IntervalMs = timeline.Interval,
            IntervalTypeName = timeline.IntervalType.ToString(),
            SelectedItems = Array.Empty<TimelineSelectedItemDto>(),
            SelectedItemCount = 0,
            AllItems = Array.Empty<TimelineSelectedItemDto>(),
            AllItemCount = 0
        };

        var mgr = timeline.TimeManager;
        if (mgr == null)
            return dto;

        // The count is taken even when the list is empty. A null result from the manager leaves
        // the count at 0 and the empty array in place.
        var selected = mgr.GetSelectedChildrenAsITime(true);
        dto.SelectedItemCount = selected?.Count ?? 0;
        if (selected != null && selected.Count > 0)
        {
            var list = new List<TimelineSelectedItemDto>(selected.Count);
            foreach (var t in selected)
            {
                // Null names are replaced with empty strings so each field in the DTO is a string.
                list.Add(new TimelineSelectedItemDto
                {
                    ItemGuid = t.Guid,
                    Name = t.Name ?? string.Empty,
                    TypeName = t.TypeName ?? string.Empty,
                    DisplayName = t.TimelineRowDisplayName ?? string.Empty
                });
            }

            dto.SelectedItems = list;
        }

        // All rows are listed only when includeAllItems was true. They use the same item shape as
        // the selected rows.
        if (includeAll)
        {
            var all = mgr.GetChildrenAsITime(true);
            dto.AllItemCount = all?.Count ?? 0;
            if (all != null && all.Count > 0)
            {
                var list = new List<TimelineSelectedItemDto>(all.Count);
                foreach (var t in all)
                {
                    list.Add(new TimelineSelectedItemDto
                    {
                        ItemGuid = t.Guid,
                        Name = t.Name ?? string.Empty,
                        TypeName = t.TypeName ?? string.Empty,
                        DisplayName = t.TimelineRowDisplayName ?? string.Empty
                    });
                }

                dto.AllItems = list;
            }
        }

        return dto;
    }

    /// <summary>
    /// Payload parsing and owner resolution are handled by helpers. A failure code from either is
    /// forwarded unchanged, and a snapshot is built only when both succeed.
    /// </summary>
    private AgentOperationResult TriggersSnapshot(AgentOperationRequest request)
    {
        if (!TryParseOptionalTriggerPayload(request, out var payload, out var failureCode))
            return AgentFailure(failureCode!);
        if (!TryResolveTriggerOwner(payload, out var session, out failureCode))
            return AgentFailure(failureCode!);
        return new AgentOperationResult { Succeeded = true, TriggersSnapshot = BuildTriggersSnapshot(session) };
    }

    private AgentOperationResult TriggersSelect(AgentOperationRequest request)
    {
        if (!TryResolveRequiredTrigger(request, out var trigger, out var failureCode))
            return AgentFailure(failureCode!);
        // Selection happens only after the trigger has been resolved. The snapshot that follows is
        // built for the owner obtained by casting the trigger's ITrigger to ITriggerProvider.
        if (!TriggerAutomationService.SelectTrigger(trigger, out failureCode))
            return AgentFailure(failureCode!);
        return new AgentOperationResult { Succeeded = true, TriggersSnapshot = BuildTriggersSnapshot(trigger.ITrigger as ITriggerProvider) };
    }

    private AgentOperationResult TriggersDelete(AgentOperationRequest request)
    {
        if (!TryResolveRequiredTrigger(request, out var trigger, out var failureCode))
            return AgentFailure(failureCode!);
        // The owner is read before DeleteTrigger runs, so the snapshot is built for the same owner
        // that held the deleted trigger.
        var owner = trigger.ITrigger as ITriggerProvider;
        if (!TriggerAutomationService.DeleteTrigger(trigger, out failureCode))
            return AgentFailure(failureCode!);
        return new AgentOperationResult { Succeeded = true, TriggersSnapshot = BuildTriggersSnapshot(owner) };
    }

    /// <summary>
    /// The wizard is opened later on the main form through BeginInvokeOnMainForm, so the result
    /// returns straight away with ModalExecuteDeferred set. Succeeded means the open was queued,
    /// not that it worked; a failure of the later open is only logged.
    /// </summary>
    private AgentOperationResult ScheduleTriggerWizardOpenEdit(AgentOperationRequest request)
    {
        if (!TryResolveRequiredTrigger(request, out var trigger, out var failureCode))
            return AgentFailure(failureCode!);
        try
        {
            BeginInvokeOnMainForm(() =>
            {
                if (!TriggerAutomationService.OpenEditWizard(trigger, out var innerFailure))
                    AuthoringAgentHost.Logger.LogWarning(
                        "AuthoringAgent triggers.wizard.openEdit deferred open failed {FailureCode}",
                        innerFailure);
            });
            return new AgentOperationResult { Succeeded = true, ModalExecuteDeferred = true };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent triggers.wizard.openEdit failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "trigger_wizard_open_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Copies the service's wizard snapshot into a DTO, replacing null strings with empty strings
    /// and null arrays with empty arrays.
    /// </summary>
    private AgentOperationResult TriggerWizardSnapshot()
    {
        try
        {
            var snapshot = TriggerAutomationService.GetWizardSnapshot();
            return new AgentOperationResult
            {
                Succeeded = true,
                TriggerWizardSnapshot = new TriggerWizardSnapshotDto
                {
                    WizardOpen = snapshot.WizardOpen,
                    Title = snapshot.Title ?? string.Empty,
                    EditingModeName = snapshot.EditingModeName ?? string.Empty,
                    NestedModalOpen = snapshot.NestedModalOpen,
                    NestedModalTypeName = snapshot.NestedModalTypeName ?? string.Empty,
                    Lines = snapshot.Lines ?? Array.Empty<string>(),
                    ValidationMessages = snapshot.ValidationMessages ?? Array.Empty<string>()
                }
            };
        }
        catch (Exception ex)
        {
            AuthoringAgentHost.Logger.LogError(ex, "AuthoringAgent triggers.wizard.snapshot failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "trigger_wizard_snapshot_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// After a successful update, the result is a fresh wizard snapshot, so the caller sees the
    /// state that follows the change. If that snapshot throws, its own failure code is returned.
    /// </summary>
    private AgentOperationResult TriggerWizardUpdate(AgentOperationRequest request)
    {
        if (!TryParseTriggerWizardUpdate(request, out var update, out var failureCode))
            return AgentFailure(failureCode!);
        if (!TriggerAutomationService.UpdateWizard(update, out failureCode))
            return AgentFailure(failureCode!);
        return TriggerWizardSnapshot();
    }

    private AgentOperationResult TriggerWizardCommit()
    {
        // Commit reports only success or the service's failure code, with no snapshot.
        if (!TriggerAutomationService.CommitWizard(out var failureCode))
            return AgentFailure(failureCode!);
        return new AgentOperationResult { Succeeded = true };
    }

    private AgentOperationResult TriggerWizardCancel()
    {
        // Cancel follows the same shape as commit and forwards the service's failure code
        // unchanged.
        if (!TriggerAutomationService.CancelWizard(out var failureCode))
            return AgentFailure(failureCode!);
        return new AgentOperationResult { Succeeded = true };
    }
}
