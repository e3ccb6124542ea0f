/*
 * Lets an automation agent drive guides, the clipboard and shape text in the open project. Each
 * request handler checks for an open project (and a stage where one is needed) before acting, and
 * turns bad input or a thrown exception into a failed AgentOperationResult with a failure code.
 * Payloads are optional or required JSON objects, parsed by the static Try* helpers, which take a
 * camelCase or PascalCase key and report one failure code. Guide handlers change the project and
 * the stage together, then return a fresh guides snapshot. Paste first sets up a slide-layer
 * selection and the clipboard binding, then pastes into each target.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using ElbeLia.Forms;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Orientation = System.Windows.Forms.Orientation;
using CommandBase = Zaldaren.Windows.Forms.CommandBase;
using DesignResources = Zaldaren.Design.Properties.Resources;
using SharedResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Agent.Hosting;

public sealed partial class AuthoringAgentHost : IAuthoringAgentHost
{
    /// <summary>
    /// Builds the state returned after each guide change: the show and lock flags, and the
    /// positions of the vertical and horizontal guides in collection order. SelectedGuide is null
    /// when no guide is selected.
    /// </summary>
    private static GuidesSnapshotDto BuildGuidesSnapshot(IProject project)
    {
        var selected = project.Guides.SelectedGuide;
        return new GuidesSnapshotDto
        {
            ShowGuides = project.ShowGuides,
            LockGuides = project.LockGuides,
            VerticalPositions = project.Guides.VerticalGuides.Select(guide => guide.Position).ToArray(),
            HorizontalPositions = project.Guides.HorizontalGuides.Select(guide => guide.Position).ToArray(),
            SelectedGuide = selected == null ? null : ToGuideRef(selected)
        };
    }

    private static GuideRefDto ToGuideRef(IGuide guide) =>
        new()
        {
            Orientation = ToGuideOrientationString(guide.Orientation),
            Position = guide.Position
        };

    /// <summary>
    /// Any value other than Vertical maps to the horizontal string, so only the two guide
    /// orientations are expected here.
    /// </summary>
    private static string ToGuideOrientationString(Orientation orientation) =>
        orientation == Orientation.Vertical ? GuideOrientationVertical : GuideOrientationHorizontal;

    /// <summary>
    /// Handles guides.setDisplay. The payload is optional: with no payload, or with no usable
    /// show/lock keys, nothing changes, but the stage is still invalidated, guide listeners are
    /// still notified and a snapshot is still returned.
    /// </summary>
    private AgentOperationResult GuidesSetDisplay(AgentOperationRequest request)
    {
        var project = projectProvider.Project;
        if (project == null)
        {
            return AgentFailure("no_project");
        }

        JObject? o = null;
        if (!string.IsNullOrWhiteSpace(request.PayloadJson))
        {
            try
            {
                o = JObject.Parse(request.PayloadJson);
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent guides.setDisplay invalid PayloadJson");
                return AgentFailure("invalid_payload_json");
            }
        }

        try
        {
            // Each flag is written to the project and, when a stage exists, to the stage as well,
            // so the two stay in step. A key whose value cannot be read as a bool is skipped, not
            // rejected.
            if (TryReadOptionalBool(o, "show", "Show", out var show))
            {
                project.ShowGuides = show;
                if (BaseCommand.Stage != null)
                {
                    BaseCommand.Stage.ShowGuides = show;
                }
            }

            if (TryReadOptionalBool(o, "lock", "Lock", out var lockGuides))
            {
                project.LockGuides = lockGuides;
                if (BaseCommand.Stage != null)
                {
                    BaseCommand.Stage.LockGuides = lockGuides;
                }
            }

            BaseCommand.Stage?.Invalidate();
            Command.NotifyGuideChanged();
            return new AgentOperationResult { Succeeded = true, GuidesSnapshot = BuildGuidesSnapshot(project) };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent guides.setDisplay failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "guides_set_display_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Handles guides.create. It needs both a project and a stage because it writes the show and
    /// lock flags to the stage directly. Orientation and position must be in the payload.
    /// </summary>
    private AgentOperationResult GuidesCreate(AgentOperationRequest request)
    {
        var project = projectProvider.Project;
        if (project == null)
        {
            return AgentFailure("no_project");
        }

        if (BaseCommand.Stage == null)
        {
            return AgentFailure("no_stage");
        }

        if (!TryGetGuidePayload(request, true, out var orientation, out var position, out var failureCode))
        {
            return AgentFailure(failureCode);
        }

        try
        {
            var pos = position ?? 0;
            IGuide guide = orientation == Orientation.Vertical
                ? new VerticalGuide(pos)
                : new HorizontalGuide(pos);

            // The guides collection and the new guide are added to the undo group before anything
            // changes, so their earlier state is recorded. With no undo manager, undoGroup is null
            // and the changes are still made.
            using (var undoGroup = CommandBase.UndoManager?.BeginUndoGrouping(SharedResources.CreateGuideTransactionName))
            {
                undoGroup?.Add(project.Guides);
                undoGroup?.Add(guide);

                // A new guide is always shown and unlocked, on both the project and the stage, so
                // the agent can see and move it. It is also made the selected guide.
                project.ShowGuides = true;
                project.LockGuides = false;
                BaseCommand.Stage.ShowGuides = true;
                BaseCommand.Stage.LockGuides = false;
                project.Guides.Add(guide);
                project.Guides.SetSelection(guide);
                project.MakeDirty(false);
            }

            // Invalidation comes after the using block, once the undo group has been disposed.
            BaseCommand.Stage.Invalidate();
            return new AgentOperationResult { Succeeded = true, GuidesSnapshot = BuildGuidesSnapshot(project) };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent guides.create failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "guides_create_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Handles guides.select. The guide is located by exact orientation and position. A payload
    /// without a matching guide fails with guide_not_found and leaves the current selection as it
    /// is.
    /// </summary>
    private AgentOperationResult GuidesSelect(AgentOperationRequest request)
    {
        var project = projectProvider.Project;
        if (project == null)
        {
            return AgentFailure("no_project");
        }

        if (!TryGetGuidePayload(request, true, out var orientation, out var position, out var failureCode))
        {
            return AgentFailure(failureCode);
        }

        // The null-forgiving reads hold because TryGetGuidePayload, with a payload required,
        // returns true only after setting both orientation and position.
        var target = FindGuide(project.Guides, orientation!.Value, position!.Value);
        if (target == null)
        {
            return AgentFailure("guide_not_found");
        }

        try
        {
            project.Guides.SetSelection(target);
            BaseCommand.Stage?.Invalidate();
            return new AgentOperationResult { Succeeded = true, GuidesSnapshot = BuildGuidesSnapshot(project) };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent guides.select failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "guides_select_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Handles guides.clear. With no orientation in the payload, every guide is removed; with
    /// vertical or horizontal, only that list is removed. The selection is cleared in every case,
    /// inside the same undo group.
    /// </summary>
    private AgentOperationResult GuidesClear(AgentOperationRequest request)
    {
        var project = projectProvider.Project;
        if (project == null)
        {
            return AgentFailure("no_project");
        }

        if (!TryGetOptionalGuideOrientation(request.PayloadJson, out var scopeOrientation, out var failureCode))
        {
            return AgentFailure(failureCode);
        }

        try
        {
            using (var undoGroup = CommandBase.UndoManager?.BeginUndoGrouping(DesignResources.GuidesCommandTransactionName))
            {
                undoGroup?.Add(project.Guides);

                // The guides are copied into an array first, so Remove does not run while the
                // guide lists are being enumerated.
                var toRemove = GetGuidesForClear(project.Guides, scopeOrientation).ToArray();
                foreach (var guide in toRemove)
                {
                    project.Guides.Remove(guide);
                }

                project.Guides.ClearSelection();
                project.MakeDirty(false);
            }

            BaseCommand.Stage?.Invalidate();
            return new AgentOperationResult { Succeeded = true, GuidesSnapshot = BuildGuidesSnapshot(project) };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent guides.clear failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "guides_clear_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Handles authoring.clipboard.copy. The source defaults to "project" and is the only source
    /// accepted, in any letter case; anything else gives clipboard_source_unknown.
    /// </summary>
    private AgentOperationResult ClipboardCopy(AgentOperationRequest request)
    {
        if (projectProvider.Project == null)
        {
            return AgentFailure("no_project");
        }

        if (!TryGetClipboardSource(request.PayloadJson, out var source, out var failureCode))
        {
            return AgentFailure(failureCode);
        }

        if (!string.Equals(source, "project", StringComparison.OrdinalIgnoreCase))
        {
            return AgentFailure("clipboard_source_unknown");
        }

        // The project itself is used as the clipboard. Copy is attempted only when CanCopy reports
        // it is possible.
        IClipboard clipboard = projectProvider.Project!;
        if (!clipboard.CanCopy)
        {
            return AgentFailure("copy_unavailable");
        }

        try
        {
            clipboard.Copy();
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent authoring.clipboard.copy failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "clipboard_copy_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Handles authoring.clipboard.paste. The binding is checked before the project; "slideLayers"
    /// in any letter case is the only accepted value. Unlike the other handlers, this one has no
    /// try/catch of its own.
    /// </summary>
    private AgentOperationResult ClipboardPaste(AgentOperationRequest request)
    {
        if (!TryGetClipboardBinding(request.PayloadJson, out var binding, out var failureCode))
        {
            return AgentFailure(failureCode);
        }

        if (!string.Equals(binding, "slideLayers", StringComparison.OrdinalIgnoreCase))
        {
            return AgentFailure("clipboard_binding_unknown");
        }

        if (projectProvider.Project == null)
        {
            return AgentFailure("no_project");
        }

        var layerManager = slideLayerController.Selected;
        if (layerManager == null)
        {
            return AgentFailure("layers_panel_unavailable");
        }

        // A layer is selected first when none is, so GetSlideLayerPasteTargets below has a
        // selection to use. The clipboard binding is then pointed at the slide-layers clipboard
        // context before pasting.
        EnsureSlideLayerSelection(layerManager);
        FormatterContext.ClipboardBinding = slideLayersClipboard.ClipboardContext;

        var targets = GetSlideLayerPasteTargets().ToArray();
        if (targets.Length == 0)
        {
            return AgentFailure("paste_target_unavailable");
        }

        // All targets are pasted inside one undo group named Paste. For example, two selected
        // layers give two PasteTo calls.
        using (FormatterContext.BeginUndoGrouping(DesignResources.Paste))
        {
            foreach (ISlideBase slideBase in targets)
            {
                projectProvider.Project!.PasteTo(slideBase);
            }
        }

        return new AgentOperationResult { Succeeded = true };
    }

    /// <summary>
    /// Brings the slide-layers panel forward and gives it focus, then binds the clipboard to it. It
    /// fails when the main form is not an exMainForm, when that form has no slide-layers panel, or
    /// when no layer manager is selected.
    /// </summary>
    private AgentOperationResult SlideLayersActivateClipboard()
    {
        if (Command.MainForm is not exMainForm mainForm || mainForm.SlideLayersPanel == null)
        {
            return AgentFailure("slide_layers_panel_not_found");
        }

        if (slideLayerController.Selected == null)
        {
            return AgentFailure("layers_panel_unavailable");
        }

        try
        {
            if (mainForm.SlideLayersPanel.Command != null)
            {
                mainForm.FocusRightSidePanel(mainForm.SlideLayersPanel.Command);
            }

            // Focus is requested only when the panel is a Control that can take focus at this
            // moment.
            if (mainForm.SlideLayersPanel is Control panelControl && panelControl.CanFocus)
            {
                panelControl.Focus();
            }

            FormatterContext.ClipboardBinding = slideLayersClipboard.ClipboardContext;
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent slideLayers.activateClipboard failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "slide_layers_activate_clipboard_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// A null orientation means both lists, vertical guides first and then horizontal.
    /// </summary>
    private static IEnumerable<IGuide> GetGuidesForClear(Guides guides, Orientation? orientation)
    {
        if (orientation == Orientation.Vertical)
        {
            return guides.VerticalGuides;
        }

        if (orientation == Orientation.Horizontal)
        {
            return guides.HorizontalGuides;
        }

        return guides.VerticalGuides.Concat(guides.HorizontalGuides);
    }

    /// <summary>
    /// Returns the first guide in the chosen list whose position equals the given value exactly, or
    /// null when none does.
    /// </summary>
    private static IGuide? FindGuide(Guides guides, Orientation orientation, int position)
    {
        IEnumerable<IGuide> list =
            orientation == Orientation.Vertical ? guides.VerticalGuides : guides.HorizontalGuides;
        return list.FirstOrDefault(guide => guide.Position == position);
    }

    /// <summary>
    /// Reads the orientation and integer position that a guide command targets. When requirePayload
    /// is false, an empty payload succeeds and leaves both values null. Otherwise each failure sets
    /// exactly one failure code.
    /// </summary>
    private static bool TryGetGuidePayload(
        AgentOperationRequest request,
        bool requirePayload,
        out Orientation? orientation,
        out int? position,
        out string? failureCode)
    {
        orientation = null;
        position = null;
        failureCode = null;
        if (string.IsNullOrWhiteSpace(request.PayloadJson))
        {
            failureCode = requirePayload ? "missing_payload" : null;
            return !requirePayload;
        }

        JObject o;
        try
        {
            o = JObject.Parse(request.PayloadJson);
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent guide payload invalid PayloadJson");
            failureCode = "invalid_payload_json";
            return false;
        }

        if (!TryReadGuideOrientation(o, true, out orientation, out failureCode))
        {
            return false;
        }

        var posToken = o["position"] ?? o["Position"];
        if (posToken == null || posToken.Type == JTokenType.Null)
        {
            failureCode = "position_required";
            return false;
        }

        // The position must be a JSON integer that fits in an int. For example, 12.5, "12" and
        // 3000000000 all give position_invalid, while 12 gives 12.
        if (posToken.Type != JTokenType.Integer || !int.TryParse(posToken.ToString(), out var pos))
        {
            failureCode = "position_invalid";
            return false;
        }

        position = pos;
        return true;
    }

    /// <summary>
    /// An empty payload and a payload without an orientation key both succeed with a null
    /// orientation. A bad JSON payload or an unrecognised orientation string fails.
    /// </summary>
    private static bool TryGetOptionalGuideOrientation(string? payloadJson, out Orientation? orientation, out string? failureCode)
    {
        orientation = null;
        failureCode = null;
        if (string.IsNullOrWhiteSpace(payloadJson))
        {
            return true;
        }

        JObject o;
        try
        {
            o = JObject.Parse(payloadJson);
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent guide optional orientation invalid PayloadJson");
            failureCode = "invalid_payload_json";
            return false;
        }

        return TryReadGuideOrientation(o, false, out orientation, out failureCode);
    }

    /// <summary>
    /// The value is trimmed and compared to the two orientation constants ignoring case, so "
    /// VERTICAL " would match a "vertical" constant. An unrecognised value fails with
    /// orientation_unknown even when the key is optional.
    /// </summary>
    private static bool TryReadGuideOrientation(JObject o, bool required, out Orientation? orientation, out string? failureCode)
    {
        orientation = null;
        failureCode = null;
        var oToken = o["orientation"] ?? o["Orientation"];
        if (oToken == null || oToken.Type == JTokenType.Null)
        {
            failureCode = required ? "orientation_required" : null;
            return !required;
        }

        var o1 = oToken.ToString().Trim();
        if (string.Equals(o1, GuideOrientationVertical, StringComparison.OrdinalIgnoreCase))
        {
            orientation = Orientation.Vertical;
            return true;
        }

        if (string.Equals(o1, GuideOrientationHorizontal, StringComparison.OrdinalIgnoreCase))
        {
            orientation = Orientation.Horizontal;
            return true;
        }

        failureCode = "orientation_unknown";
        return false;
    }

    /// <summary>
    /// Returns true only when a usable value was found. A JSON boolean is used as it is. A string
    /// like "True" or "false" is parsed. Any JSON integer counts, with nonzero meaning true. For
    /// example, 0 gives false and 5 gives true, while "yes" or 1.5 return false, so the caller
    /// changes nothing.
    /// </summary>
    private static bool TryReadOptionalBool(JObject? o, string lowerName, string upperName, out bool value)
    {
        value = false;
        if (o == null)
        {
            return false;
        }

        var token = o[lowerName] ?? o[upperName];
        if (token == null || token.Type == JTokenType.Null)
        {
            return false;
        }

        if (token.Type == JTokenType.Boolean)
        {
            value = token.Value<bool>();
            return true;
        }

        if (bool.TryParse(token.ToString(), out value))
        {
            return true;
        }

        // bool.TryParse leaves value false when it fails, so it is set again here for the integer
        // case.
        value = token.Type == JTokenType.Integer && token.Value<long>() != 0;
        return token.Type == JTokenType.Integer;
    }

    /// <summary>
    /// A missing or blank payload, or a payload with no source key, keeps the default "project".
    /// Only a JSON parse failure, or a source value that cannot be cast to a string, reports a
    /// failure.
    /// </summary>
    private static bool TryGetClipboardSource(string? payloadJson, out string source, out string? failureCode)
    {
        source = "project";
        failureCode = null;
        if (string.IsNullOrWhiteSpace(payloadJson))
        {
            return true;
        }

        try
        {
            var o = JObject.Parse(payloadJson);
            source = (string?)o["source"] ?? (string?)o["Source"] ?? source;
            source = source.Trim();
            return true;
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent authoring.clipboard.copy invalid PayloadJson");
            failureCode = "invalid_payload_json";
            return false;
        }
    }

    /// <summary>
    /// Unlike the copy source, the paste binding has no default. A missing payload fails with
    /// missing_payload, and a missing or blank binding fails with clipboard_binding_required.
    /// </summary>
    private static bool TryGetClipboardBinding(string? payloadJson, out string? binding, out string? failureCode)
    {
        binding = null;
        failureCode = null;
        if (string.IsNullOrWhiteSpace(payloadJson))
        {
            failureCode = "missing_payload";
            return false;
        }

        try
        {
            var o = JObject.Parse(payloadJson);
            binding = ((string?)o["binding"] ?? (string?)o["Binding"])?.Trim();
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent authoring.clipboard.paste invalid PayloadJson");
            failureCode = "invalid_payload_json";
            return false;
        }

        if (string.IsNullOrWhiteSpace(binding))
        {
            failureCode = "clipboard_binding_required";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Keeps any existing selection of slide bases. Otherwise it selects the manager's base layer,
    /// or the first layer when none is marked as base. With no layers, nothing is selected.
    /// </summary>
    private void EnsureSlideLayerSelection(ISlideLayerManager manager)
    {
        var selectedBases = slideLayerSelection.Selected?.OfType<ISlideBase>() ?? Enumerable.Empty<ISlideBase>();
        if (selectedBases.Any())
        {
            return;
        }

        var layer = manager.SlideLayers.FirstOrDefault(item => item.BaseLayer) ?? manager.SlideLayers.FirstOrDefault();
        if (layer != null)
        {
            manager.SetSelection(new[] { layer });
        }
    }

    /// <summary>
    /// Paste goes to the selected slide bases when there are any, and otherwise to the current
    /// slide base. When neither exists the result is empty, and the caller reports
    /// paste_target_unavailable.
    /// </summary>
    private IEnumerable<ISlideBase> GetSlideLayerPasteTargets()
    {
        var selected = slideLayerSelection.Selected?.OfType<ISlideBase>().ToArray();
        if (selected?.Length > 0)
        {
            return selected;
        }

        if (projectProvider.CurrentSlideBase != null)
        {
            return new[] { projectProvider.CurrentSlideBase };
        }

        return Enumerable.Empty<ISlideBase>();
    }

    /// <summary>
    /// Inserts a text box through the shape-registration path, optionally at a drop point on the
    /// stage, then applies the initial text when one is given. Text is read from text, plainText or
    /// PlainText in that order.
    /// </summary>
    private AgentOperationResult InsertTextBox(AgentOperationRequest request)
    {
        Point? stageClientPoint = null;
        string? insertText = null;
        if (!string.IsNullOrWhiteSpace(request.PayloadJson))
        {
            try
            {
                var o = JObject.Parse(request.PayloadJson);
                if (!TryParseOptionalStageDropClient(o, out stageClientPoint, out var dropFailCode))
                {
                    return AgentFailure(dropFailCode);
                }

                insertText = (string?)o["text"] ?? (string?)o["plainText"] ?? (string?)o["PlainText"];
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent insertTextBox invalid PayloadJson");
                return AgentFailure("invalid_payload_json");
            }
        }

        var result = InsertDrawingShapeByRegistrationName("NewTextBox", stageClientPoint);
        if (!result.Succeeded || string.IsNullOrWhiteSpace(insertText))
        {
            return result;
        }

        // If applying the text fails, the failure code is returned, but the text box inserted just
        // above is not removed by this method.
        if (!TryApplyInitialPlainTextToInsertedTextBox(insertText!, out var textFailureCode))
        {
            return new AgentOperationResult { Succeeded = false, FailureCode = textFailureCode };
        }

        return result;
    }

    /// <summary>
    /// Replaces the plain text of one shape. With a state name, the shape and its state are
    /// resolved from the payload and the text goes to that state's shape. Otherwise the shape is
    /// found by shapeGuid/shapeId on the current slide, or is the only selected shape. Zero
    /// selected shapes and several selected shapes fail with different codes.
    /// </summary>
    private AgentOperationResult SetShapePlainText(AgentOperationRequest request)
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
            Logger.LogWarning(ex, "AuthoringAgent setShapePlainText invalid PayloadJson");
            return AgentFailure("invalid_payload_json");
        }

        var textToken = o["plainText"] ?? o["PlainText"] ?? o["text"] ?? o["Text"];
        if (textToken == null || textToken.Type == JTokenType.Null)
        {
            return AgentFailure("plain_text_required");
        }

        string plainText;
        try
        {
            // Non-string values are turned into text, so a payload value of 42 sets the text "42".
            plainText = textToken.Type == JTokenType.String
                ? textToken.Value<string>()!
                : textToken.ToString();
        }
        catch
        {
            return AgentFailure("plain_text_required");
        }

        // The slide view is committed before either path looks up its target shape.
        BaseCommand.SlideView?.Commit(true, true);

        if (!string.IsNullOrWhiteSpace(TryResolveOptionalStateName(o, "stateName", "StateName", "state", "State")))
        {
            if (!TryResolveSingleShape(o, out var stateShape, out var stateShapeFailureCode))
            {
                return AgentFailure(stateShapeFailureCode);
            }

            if (!TryResolveRequiredShapeState(stateShape!, o, false, out var shapeState, out var stateFailureCode))
            {
                return AgentFailure(stateFailureCode);
            }

            if (shapeState!.ShapeOnState == null)
            {
                return AgentFailure("shape_state_not_found");
            }

            return SetPlainTextOnResolvedShape(shapeState.ShapeOnState, plainText);
        }

        var baseSlide = projectProvider.CurrentSlideBase;
        if (baseSlide == null)
        {
            return AgentFailure("no_active_slide");
        }

        var guidToken = o["shapeGuid"] ?? o["ShapeGuid"] ?? o["shapeId"] ?? o["ShapeId"];

        IShape? targetShape;
        if (guidToken != null && guidToken.Type != JTokenType.Null)
        {
            // An empty or non-GUID value fails as shapeGuid_invalid. A valid GUID that is not on
            // the current slide fails as shape_not_found.
            var guidText = (string)guidToken!;
            if (string.IsNullOrWhiteSpace(guidText) || !Guid.TryParse(guidText.Trim(), out var guid))
            {
                return AgentFailure("shapeGuid_invalid");
            }

            targetShape = baseSlide.Shapes.GetShape(guid);
            if (targetShape == null)
            {
                return AgentFailure("shape_not_found");
            }
        }
        else
        {
            var selected = baseSlide.SelectedShapes;
            if (selected == null || selected.Count == 0)
            {
                return AgentFailure("no_selection");
            }

            if (selected.Count != 1)
            {
                return AgentFailure("selection_ambiguous");
            }

            targetShape = selected[0];
        }

        if (CommandBase.UndoManager == null)
        {
            return AgentFailure("editor_not_ready");
        }

        return SetPlainTextOnResolvedShape(targetShape, plainText);
    }

    /// <summary>
    /// Applies the text inside one ReplaceText undo group. If applying fails, the failure code is
    /// returned from inside the using block, so the group is still disposed.
    /// </summary>
    private static AgentOperationResult SetPlainTextOnResolvedShape(IShape targetShape, string plainText)
    {
        if (CommandBase.UndoManager == null)
        {
            return AgentFailure("editor_not_ready");
        }

        try
        {
            using (CommandBase.UndoManager.BeginUndoGrouping(DesignResources.ReplaceText))
            {
                if (!TryApplyPlainTextToShape(targetShape, plainText, out var applyFailureCode))
                {
                    return AgentFailure(applyFailureCode);
                }
            }

            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent setShapePlainText failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "set_shape_text_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// When the in-place editor is open on this shape (the editor's shape has a parent whose Guid
    /// matches), the editor's document and formatter are updated and the editor is refreshed, so
    /// the open edit shows the new text. Otherwise only a concrete Shape can take the text. Any
    /// exception is logged and reported as set_shape_text_failed.
    /// </summary>
    private static bool TryApplyPlainTextToShape(IShape shape, string plainText, out string? failureCode)
    {
        failureCode = null;
        try
        {
            var ite = BaseCommand.SlideView?.InplaceEditor;
            var parent = ite?.Shape?.Parent;
            if (ite?.Control?.Document != null && parent != null && parent.Guid == shape.Guid)
            {
                ite.Control.Document.Text = plainText;
                if (ite.Shape is { } shapeFormatter)
                {
                    shapeFormatter.PlainText = plainText;
                }

                ite.ForceUpdate();
                return true;
            }

            if (shape is Shape { } sh)
            {
                sh.Text = plainText;
                return true;
            }

            failureCode = "shape_text_not_supported";
            return false;
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent TryApplyPlainTextToShape failed");
            failureCode = "set_shape_text_failed";
            return false;
        }
    }
}
