/*
 * Handles agent requests that format shape outlines, drive the Format Shape dialog, read and
 * select transition gallery items, and report guides. Each request returns an AgentOperationResult
 * that carries a string failure code. Outline and solid-fill requests parse PayloadJson and
 * validate every option first. They then commit the slide view and check the slide, the undo
 * manager and FormatterContext.ShapesToFormat before changing anything. Colors from both paths go
 * through TryParseThemeColorToken, which uses TryParseHexColorString for hex text. Opening the
 * dialog is posted to the main form and returns before Show runs.
 */
namespace ElbeLia.Agent.Hosting;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using global::Microsoft.Extensions.Logging;
using Zaldaren.Design.Properties;
using Newtonsoft.Json.Linq;

public sealed partial class AuthoringAgentHost : IAuthoringAgentHost
{
    /// <summary>
    /// Writes outline color, width, line type, dash and compound type inside one undo group, either
    /// to the selection or to one shape's state shape. All parsing and target checks finish before
    /// the first property is written, so a failure found while validating leaves every shape
    /// unchanged. Fill keys are refused here, and the failure code points the caller to the
    /// dialog-based fill operation.
    /// </summary>
    private AgentOperationResult ApplyShapeFormatterAppearance(AgentOperationRequest request)
    {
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
            Logger.LogWarning(ex, "AuthoringAgent applyShapeFormatterAppearance invalid PayloadJson");
            return AgentFailure("invalid_payload_json");
        }

        // Each key is tried in camelCase and then PascalCase, because JObject lookup is
        // case-sensitive. noFill counts only when true, but any non-null fill value, even an empty
        // object, causes the refusal.
        bool noFill = payload["noFill"]?.Value<bool>() == true || payload["NoFill"]?.Value<bool>() == true;
        JToken? fillToken = payload["fill"] ?? payload["Fill"];
        bool fillNonNull = fillToken is not null && fillToken.Type != JTokenType.Null;
        if (noFill || fillNonNull)
        {
            return AgentFailure("format_shape_use_dialog_ops");
        }

        // lineColor and LineColor are aliases of outline, and the first key present in this order
        // wins. An explicit JSON null under outline is a token, not a C# null, so it stops the
        // chain and hides a lineColor given alongside it.
        JToken? outlineToken = payload["outline"] ?? payload["Outline"] ?? payload["lineColor"] ?? payload["LineColor"];
        float? outlineWidth = null;
        {
            // Value<float> converts numbers and numeric strings. Text it cannot convert throws and
            // is reported as invalid_payload_json, not as its own code.
            JToken? wToken = payload["lineWeight"] ?? payload["LineWeight"] ?? payload["LineWidth"];
            if (wToken is not null && wToken.Type != JTokenType.Null)
            {
                try
                {
                    outlineWidth = wToken.Value<float>();
                }
                catch (Exception ex)
                {
                    Logger.LogWarning(ex, "AuthoringAgent applyShapeFormatterAppearance invalid lineWeight");
                    return AgentFailure("invalid_payload_json");
                }
            }
        }

        LineType? lineTypeApply = null;
        {
            // Blank or missing text leaves the option unset. Otherwise the trimmed text must name
            // a LineType member, matched without regard to case.
            string? lineTypeText = (string?)payload["lineType"] ?? (string?)payload["LineType"];
            if (!string.IsNullOrWhiteSpace(lineTypeText))
            {
                if (!Enum.TryParse(lineTypeText.Trim(), ignoreCase: true, out LineType parsedLineType))
                {
                    return AgentFailure("line_type_unknown");
                }

                lineTypeApply = parsedLineType;
            }
        }

        DashType? dashTypeApply = null;
        {
            // Follows the same rule as the line type, with its own failure code so the caller can
            // tell which field was rejected.
            string? dashText = (string?)payload["lineDashType"] ?? (string?)payload["LineDashType"];
            if (!string.IsNullOrWhiteSpace(dashText))
            {
                if (!Enum.TryParse(dashText.Trim(), ignoreCase: true, out DashType parsedDash))
                {
                    return AgentFailure("line_dash_type_unknown");
                }

                dashTypeApply = parsedDash;
            }
        }

        CompoundType? compoundApply = null;
        {
            string? compoundText = (string?)payload["lineCompoundType"] ?? (string?)payload["LineCompoundType"];
            if (!string.IsNullOrWhiteSpace(compoundText))
            {
                if (!Enum.TryParse(compoundText.Trim(), ignoreCase: true, out CompoundType parsedCompound))
                {
                    return AgentFailure("line_compound_type_unknown");
                }

                compoundApply = parsedCompound;
            }
        }

        // At least one outline option must be present. For example, {"lineWeight": 2} alone
        // passes, and only the width is written.
        bool hasOutline = outlineToken is not null && outlineToken.Type != JTokenType.Null;
        bool hasOutlineOptions = hasOutline || outlineWidth.HasValue || lineTypeApply.HasValue || dashTypeApply.HasValue ||
            compoundApply.HasValue;
        if (!hasOutlineOptions)
        {
            return AgentFailure("no_properties_specified");
        }

        ThemeColor? outlineThemeColor = null;
        // The color is parsed only after every other option has been checked, so a bad enum name
        // is reported before a bad color.
        if (outlineToken is not null && outlineToken.Type != JTokenType.Null)
        {
            if (!TryParseThemeColorToken(outlineToken, out ThemeColor parsed, out string? colorFailure))
            {
                return AgentFailure(colorFailure!);
            }

            outlineThemeColor = parsed;
        }

        // The slide view commit runs before the slide and undo manager checks and before shapes
        // are read from FormatterContext.
        BaseCommand.SlideView?.Commit(true, true);
        if (this.projectProvider.CurrentSlideBase is null)
        {
            return AgentFailure("no_active_slide");
        }

        if (CommandBase.UndoManager is null)
        {
            return AgentFailure("editor_not_ready");
        }

        IReadOnlyList<IShape>? shapesToFormat;
        // A state name switches the target from the current selection to one shape's state shape.
        // The helpers resolve the shape and the state from the same payload and supply their own
        // failure codes.
        string? shapeStateName = TryResolveOptionalStateName(payload, "stateName", "StateName", "state", "State");
        if (!string.IsNullOrWhiteSpace(shapeStateName))
        {
            if (!TryResolveSingleShape(payload, out IShape resolvedShape, out string? targetFailure))
            {
                return AgentFailure(targetFailure!);
            }

            if (!TryResolveRequiredShapeState(resolvedShape, payload, false, out IShapeState stateInfo, out string? stateFailure))
            {
                return AgentFailure(stateFailure!);
            }

            if (stateInfo.ShapeOnState is null)
            {
                return AgentFailure("shape_state_not_found");
            }

            // The list then holds exactly one shape, so the loops below treat both targets the
            // same way.
            shapesToFormat = [stateInfo.ShapeOnState];
        }
        else
        {
            shapesToFormat = FormatterContext.ShapesToFormat;
        }

        if (shapesToFormat is null || shapesToFormat.Count == 0)
        {
            return AgentFailure("no_selection");
        }

        // Every shape is checked before the undo group opens, so one unformattable shape rejects
        // the whole request.
        foreach (IShape shape in shapesToFormat)
        {
            if (!shape.CanFormat)
            {
                return AgentFailure("cannot_format_selection");
            }
        }

        try
        {
            // Each appearance is added to the group before any of its properties is written.
            // Disposing the group closes it before the last color is recorded.
            using (IUndoGroup _ = FormatterContext.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FormatShape))
            {
                foreach (IShape shape in shapesToFormat)
                {
                    IAppearance appearance = shape.Appearance;
                    _.Add(appearance);
                    if (outlineThemeColor is not null)
                    {
                        // Setting a color also switches the line to Solid.
                        appearance.LineType = LineType.Solid;
                        appearance.SolidLine.Color = outlineThemeColor.Value;
                    }

                    if (outlineWidth.HasValue)
                    {
                        appearance.LineStyle.LineWidth = outlineWidth.Value;
                    }

                    if (dashTypeApply.HasValue)
                    {
                        appearance.LineStyle.LineDashType = dashTypeApply.Value;
                    }

                    if (compoundApply.HasValue)
                    {
                        appearance.LineStyle.LineCompoundType = compoundApply.Value;
                    }

                    // Line type is written last, so an explicit lineType overrides the Solid set
                    // by a color. For example, outline "#FF0000" with another lineType keeps the
                    // color in SolidLine but ends with that type.
                    if (lineTypeApply.HasValue)
                    {
                        appearance.LineType = lineTypeApply.Value;
                    }
                }
            }

            // The last line color is recorded only when a color was given and the group closed
            // without throwing.
            if (outlineThemeColor is not null)
            {
                FormatterContext.LastLineColor = outlineThemeColor.Value;
            }

            FormatterContext.NotifyChange();
            return new AgentOperationResult { Succeeded = true };
        }
        catch (Exception ex)
        {
            // The result carries the exception type, message and data so the agent can see the
            // cause.
            Logger.LogError(ex, "AuthoringAgent applyShapeFormatterAppearance failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "apply_shape_appearance_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Begins opening the Format Shape dialog on the UI thread without waiting for it.
    /// </summary>
    private static AgentOperationResult ScheduleFormatShapeOpen(AgentOperationRequest request)
    {
        // With no tool text, the dialog opens with default(ToolType). A payload that has none of
        // the four tool keys behaves the same way.
        ToolType toolType = default;
        if (!string.IsNullOrWhiteSpace(request.PayloadJson))
        {
            try
            {
                JObject p = JObject.Parse(request.PayloadJson);
                string? t = (string?)p["tool"] ??
                    (string?)p["Tool"] ??
                    (string?)p["toolType"] ??
                    (string?)p["ToolType"];
                if (!string.IsNullOrWhiteSpace(t))
                {
                    if (!Enum.TryParse(t.Trim(), ignoreCase: true, out ToolType parsedTool))
                    {
                        return AgentFailure("unknown_tool_type");
                    }

                    toolType = parsedTool;
                }
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent formatShape.open invalid PayloadJson");
                return AgentFailure("invalid_payload_json");
            }
        }

        MainForm? main = BaseCommand.MainForm;
        if (main is null)
        {
            return AgentFailure("no_main_form");
        }

        ToolType captureTool = toolType;
        // BeginInvoke queues the Show call and returns at once, so success means only that the
        // call was queued. A failure inside Show can only be logged, because the result has
        // already been returned.
        main.BeginInvoke(() =>
        {
            try
            {
                FormatShape.Show(captureTool);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "AuthoringAgent formatShape.open deferred Show failed");
            }
        });

        return new AgentOperationResult
        {
            Succeeded = true,
            ModalExecuteDeferred = true
        };
    }

    /// <summary>
    /// A closed dialog still gives a successful snapshot, with DialogOpen false and index -1,
    /// rather than a failure.
    /// </summary>
    private static AgentOperationResult BuildFormatShapeSnapshot()
    {
        if (!FormatShape.TryGetActiveTabDialog(out TabDialog? _))
        {
            return new AgentOperationResult
            {
                Succeeded = true,
                FormatShapeSnapshot = new FormatShapeSnapshotDto
                {
                    DialogOpen = false,
                    ActiveTabIndex = -1,
                    ActiveToolTypeName = string.Empty
                }
            };
        }

        int tabIndex = FormatShape.TryGetActiveTabIndex() ?? -1;
        string toolName = string.Empty;
        // The tab index becomes a ToolType name only when it equals a defined ToolType value.
        // Index 1 yields the name of the member with value 1. An index with no member, or -1 from
        // a null TryGetActiveTabIndex, leaves the name empty.
        if (tabIndex >= 0 && Enum.IsDefined(typeof(ToolType), tabIndex))
        {
            toolName = ((ToolType)tabIndex).ToString();
        }

        return new AgentOperationResult
        {
            Succeeded = true,
            FormatShapeSnapshot = new FormatShapeSnapshotDto
            {
                DialogOpen = true,
                ActiveTabIndex = tabIndex,
                ActiveToolTypeName = toolName
            }
        };
    }

    /// <summary>
    /// Applies a solid fill through the open Format Shape dialog instead of writing appearances
    /// directly, so the dialog must already be open. The color is parsed before the dialog check,
    /// so a bad color is reported even while the dialog is closed.
    /// </summary>
    private AgentOperationResult FormatShapeApplySolidFill(AgentOperationRequest request)
    {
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
            Logger.LogWarning(ex, "AuthoringAgent formatShape.applySolidFill invalid PayloadJson");
            return AgentFailure("invalid_payload_json");
        }

        JToken? fillToken = payload["fill"] ?? payload["Fill"];
        if (fillToken is null || fillToken.Type == JTokenType.Null)
        {
            return AgentFailure("fill_required");
        }

        if (!TryParseThemeColorToken(fillToken, out ThemeColor themeColor, out string? colorFailure))
        {
            return AgentFailure(colorFailure!);
        }

        if (!FormatShape.TryGetActiveTabDialog(out _))
        {
            return AgentFailure("format_shape_dialog_not_open");
        }

        BaseCommand.SlideView?.Commit(true, true);
        if (this.projectProvider.CurrentSlideBase is null)
        {
            return AgentFailure("no_active_slide");
        }

        if (CommandBase.UndoManager is null)
        {
            return AgentFailure("editor_not_ready");
        }

        // Uses the same selection and CanFormat checks as the outline path, but only the current
        // selection can be targeted here.
        IReadOnlyList<IShape> preShapes = FormatterContext.ShapesToFormat;
        if (preShapes is null || preShapes.Count == 0)
        {
            return AgentFailure("no_selection");
        }

        foreach (IShape shape in preShapes)
        {
            if (!shape.CanFormat)
            {
                return AgentFailure("cannot_format_selection");
            }
        }

        try
        {
            // The fill tab is activated before the color is applied. An InvalidOperationException
            // from either call becomes solid_fill_unavailable, and any other exception becomes a
            // detailed failure.
            FormatShape.AutomationEnsureFillTabActive();
            FormatShape.AutomationApplySolidFillColor(themeColor);
            // The last fill color is recorded only after the dialog accepted the color.
            FormatterContext.LastFillColor = themeColor;
            FormatterContext.NotifyChange();
            return new AgentOperationResult { Succeeded = true };
        }
        catch (InvalidOperationException ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent formatShape.applySolidFill not applicable");
            return AgentFailure("solid_fill_unavailable");
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "AuthoringAgent formatShape.applySolidFill failed");
            return new AgentOperationResult
            {
                Succeeded = false,
                FailureCode = "format_shape_apply_solid_fill_failed",
                ExceptionTypeName = ex.GetType().FullName,
                ExceptionMessage = ex.Message,
                ExceptionData = CopyExceptionData(ex)
            };
        }
    }

    /// <summary>
    /// Closes without checking whether the dialog is open and reports success in every case.
    /// </summary>
    private static AgentOperationResult FormatShapeCloseOperation()
    {
        FormatShape.Close();
        return new AgentOperationResult { Succeeded = true };
    }

    /// <summary>
    /// Parses string hex (<c>#RRGGBB</c>, <c>RRGGBB</c>, <c>#AARRGGBB</c>, <c>#RGB</c>).
    /// </summary>
    private static bool TryParseHexColorString(string hex, out System.Drawing.Color color, out string? failureCode)
    {
        color = default;
        failureCode = null;
        if (string.IsNullOrWhiteSpace(hex))
        {
            failureCode = "color_parse_failed";
            return false;
        }

        // Surrounding whitespace and one leading # are removed, so "#1E90FF" and "1E90FF" give the
        // same result.
        hex = hex.Trim();
        if (hex.Length > 0 && hex[0] == '#')
        {
            hex = hex[1..];
        }

        try
        {
            if (hex.Length == 3)
            {
                // Each digit is doubled. For example, "0A3" becomes 00, AA and 33, giving the
                // opaque color (0, 170, 51).
                byte r = byte.Parse(new string(hex[0], 2), System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture);
                byte g = byte.Parse(new string(hex[1], 2), System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture);
                byte b = byte.Parse(new string(hex[2], 2), System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture);
                color = System.Drawing.Color.FromArgb(255, r, g, b);
                return true;
            }

            if (hex.Length == 6)
            {
                // "1E90FF" parses to 0x1E90FF, and the shifts give red 30, green 144 and blue 255,
                // with alpha fixed at 255.
                int rgb = int.Parse(hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
                color = System.Drawing.Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
                return true;
            }

            if (hex.Length == 8)
            {
                // int.Parse reads 8 hex digits as two's complement, so "80FF0000" parses as a
                // negative number. The unchecked cast to uint restores 0x80FF0000, giving alpha
                // 128, red 255, green 0 and blue 0.
                uint value = unchecked((uint)int.Parse(hex, System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture));
                color = System.Drawing.Color.FromArgb(
                    (int)((value >> 24) & 0xFF),
                    (int)((value >> 16) & 0xFF),
                    (int)((value >> 8) & 0xFF),
                    (int)(value & 0xFF));
                return true;
            }
        }
        catch (Exception ex)
        {
            // Non-hex digits end up here and are logged. Lengths other than 3, 6 or 8 skip every
            // branch and reach the same failure code without a log entry.
            Logger.LogWarning(ex, "AuthoringAgent TryParseHexColorString failed for {Hex}", hex);
        }

        failureCode = "color_parse_failed";
        return false;
    }

    /// <summary>Parses <c>ThemeColor</c> JSON: theme name, hex string, or <c>r/g/b/a</c> ints.</summary>
    private static bool TryParseThemeColorToken(JToken? token, out ThemeColor themeColor, out string? failureCode)
    {
        // Accepts a string or an object and tries the forms in a fixed order. Any other token
        // type, null or blank text fails with color_specifier_invalid.
        themeColor = default!;
        failureCode = null;
        if (token is null || token.Type == JTokenType.Null)
        {
            failureCode = "color_specifier_invalid";
            return false;
        }

        if (token.Type == JTokenType.String)
        {
            string raw = token.Value<string>()?.Trim() ?? string.Empty;
            if (raw.Length == 0)
            {
                failureCode = "color_specifier_invalid";
                return false;
            }

            // In a plain string, only a leading # selects hex. Text such as "FF0000" without it is
            // tried only as a theme name.
            if (raw[0] == '#')
            {
                if (!TryParseHexColorString(raw, out System.Drawing.Color c, out failureCode))
                {
                    return false;
                }

                // String forms carry no transparency, so they use 100000, the same alpha the
                // object forms use when transparencyPercent is absent.
                themeColor = ThemeColor.FromColor(c, 100000);
                return true;
            }

            // ThemeColorType.None is rejected even though it parses.
            if (Enum.TryParse(raw, ignoreCase: true, out ThemeColorType theme)
                && theme != ThemeColorType.None)
            {
                themeColor = ThemeColor.FromTheme(theme, 100000);
                return true;
            }

            failureCode = "theme_color_unknown";
            return false;
        }

        if (token.Type != JTokenType.Object)
        {
            failureCode = "color_specifier_invalid";
            return false;
        }

        JObject obj = (JObject)token;
        // In an object, a theme name is tried first, then hex or argb text, then r/g/b. The first
        // form present decides, so a bad theme name fails even when valid hex is also given.
        string? themeName = (string?)obj["themeColorType"] ??
            (string?)obj["ThemeColorType"] ??
            (string?)obj["theme"] ??
            (string?)obj["Theme"];
        if (!string.IsNullOrWhiteSpace(themeName))
        {
            if (!Enum.TryParse(themeName.Trim(), ignoreCase: true, out ThemeColorType theme) || theme == ThemeColorType.None)
            {
                failureCode = "theme_color_unknown";
                return false;
            }

            int alpha = 100000;
            JToken? tr = obj["transparencyPercent"] ?? obj["TransparencyPercent"];
            if (tr is not null && tr.Type != JTokenType.Null)
            {
                try
                {
                    alpha = ThemeColor.AlphaFromTransparencyPercent(tr.Value<float>());
                }
                catch
                {
                    failureCode = "color_parse_failed";
                    return false;
                }
            }

            themeColor = ThemeColor.FromTheme(theme, alpha);
            return true;
        }

        string? hexText = (string?)obj["hex"] ?? (string?)obj["Hex"] ?? (string?)obj["argb"] ?? (string?)obj["Argb"];
        // Unlike a plain string, this hex text does not need a #, so {"hex": "1E90FF"} parses.
        if (!string.IsNullOrWhiteSpace(hexText))
        {
            if (!TryParseHexColorString(hexText.Trim(), out System.Drawing.Color parsed, out failureCode))
            {
                return false;
            }

            int alpha = 100000;
            JToken? tr = obj["transparencyPercent"] ?? obj["TransparencyPercent"];
            if (tr is not null && tr.Type != JTokenType.Null)
            {
                try
                {
                    alpha = ThemeColor.AlphaFromTransparencyPercent(tr.Value<float>());
                }
                catch
                {
                    failureCode = "color_parse_failed";
                    return false;
                }
            }

            // An alpha of 100000 or more is passed as 100000. Lower values computed from
            // transparencyPercent pass through unchanged.
            themeColor = alpha < 100000
                ? ThemeColor.FromColor(parsed, alpha)
                : ThemeColor.FromColor(parsed, 100000);
            return true;
        }

        // All three channels must be present and non-null. If one is missing, the code falls
        // through to color_specifier_invalid.
        JToken? rTok = obj["r"] ?? obj["R"];
        JToken? gTok = obj["g"] ?? obj["G"];
        JToken? bTok = obj["b"] ?? obj["B"];
        if (rTok is not null && gTok is not null && bTok is not null
            && rTok.Type != JTokenType.Null && gTok.Type != JTokenType.Null && bTok.Type != JTokenType.Null)
        {
            try
            {
                int r = rTok.Value<int>();
                int g = gTok.Value<int>();
                int b = bTok.Value<int>();
                JToken? aTok = obj["a"];
                // A lowercase a is read when present, otherwise A, otherwise 255. This 0–255 alpha
                // goes into the Color itself, separate from the transparencyPercent alpha passed
                // to FromColor.
                int alpha255 = aTok is null ? (obj["A"]?.Value<int>() ?? 255) : aTok.Value<int>();
                // Color.FromArgb throws for any channel outside 0–255, for example r 300, and the
                // catch turns that into color_parse_failed.
                System.Drawing.Color c = System.Drawing.Color.FromArgb(alpha255, r, g, b);
                int staAlpha = 100000;
                JToken? tr = obj["transparencyPercent"] ?? obj["TransparencyPercent"];
                if (tr is not null && tr.Type != JTokenType.Null)
                {
                    staAlpha = ThemeColor.AlphaFromTransparencyPercent(tr.Value<float>());
                }

                themeColor = staAlpha < 100000
                    ? ThemeColor.FromColor(c, staAlpha)
                    : ThemeColor.FromColor(c, 100000);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent TryParseThemeColorToken rgb failed");
                failureCode = "color_parse_failed";
                return false;
            }
        }

        failureCode = "color_specifier_invalid";
        return false;
    }

    /// <summary>
    /// Only the transition gallery is known. The trimmed id is compared exactly, so an id that
    /// differs only in case gives unknown_gallery.
    /// </summary>
    private static AgentOperationResult GallerySnapshot(AgentOperationRequest request)
    {
        if (!TryGetGalleryId(request, out string gallery, out string failureCode))
        {
            return AgentFailure(failureCode);
        }

        AgentOperationResult result;
        if (gallery == TransitionGalleryId)
        {
            result = TransitionGallerySnapshot();
        }
        else
        {
            result = AgentFailure("unknown_gallery");
        }

        return result;
    }

    /// <summary>
    /// Reads the gallery name itself instead of calling TryGetGalleryId, so the payload is parsed
    /// once and the same JObject is passed on to the selection.
    /// </summary>
    private static AgentOperationResult GallerySelect(AgentOperationRequest request)
    {
        if (!TryGetGalleryPayload(request, out JObject payload, out string failureCode))
        {
            return AgentFailure(failureCode);
        }

        string? gallery = GetString(payload, "gallery", "Gallery");
        if (string.IsNullOrWhiteSpace(gallery))
        {
            return AgentFailure("gallery_required");
        }

        AgentOperationResult result;
        if (gallery.Trim() == TransitionGalleryId)
        {
            result = SelectTransitionGalleryItem(payload);
        }
        else
        {
            result = AgentFailure("unknown_gallery");
        }

        return result;
    }

    private static AgentOperationResult TransitionGallerySnapshot()
    {
        if (ProjectFile.Current is null)
        {
            return AgentFailure("no_project");
        }

        if (ProjectProvider.CurrentSlideBase is null)
        {
            return AgentFailure("no_slide_context");
        }

        // The selected ids are the enum names of the current transition and direction, or null
        // when none is set.
        SlideTransition? selectedTransition = TransitionContext.SlideTransition;
        Direction? selectedDirection = TransitionContext.SlideTransitionDirection;
        return new AgentOperationResult
        {
            Succeeded = true,
            GallerySnapshot = new GallerySnapshotDto
            {
                Gallery = TransitionGalleryId,
                SelectedItemId = selectedTransition?.ToString(),
                SelectedOptionId = selectedDirection?.ToString(),
                Items = SupportedSlideTransitions.Select(transition => new GalleryItemDto
                {
                    ItemId = transition.ToString(),
                    DisplayName = transition.ToString(),
                    Enabled = true,
                    Selected = selectedTransition == transition
                }).ToArray(),
                Options = SupportedTransitionDirections.Select(direction => new GalleryItemDto
                {
                    ItemId = direction.ToString(),
                    DisplayName = direction.ToString(),
                    Enabled = selectedTransition == SlideTransition.Push,
                    Selected = selectedDirection == direction
                }).ToArray()
            }
        };
    }

    private static AgentOperationResult SelectTransitionGalleryItem(JObject payload)
    {
        if (ProjectFile.Current is null)
        {
            return AgentFailure("no_project");
        }

        if (ProjectProvider.CurrentSlideBase is null)
        {
            return AgentFailure("no_slide_context");
        }

        // The gallery id itself is also accepted as a key for the item, after itemId and ItemId
        // and before Transition.
        string? itemId = GetString(payload, "itemId", "ItemId", TransitionGalleryId, "Transition");
        if (string.IsNullOrWhiteSpace(itemId))
        {
            return AgentFailure("item_id_required");
        }

        if (!Enum.TryParse(itemId, ignoreCase: true, out SlideTransition transition))
        {
            return AgentFailure("unknown_gallery_item");
        }

        try
        {
            string? optionId = GetString(payload, "optionId", "OptionId", "direction", "Direction");
            Direction direction = default;
            if (!string.IsNullOrWhiteSpace(optionId) && !Enum.TryParse(optionId, ignoreCase: true, out direction))
            {
                return AgentFailure("unknown_gallery_option");
            }

            // The transition is set before the direction, and a missing option keeps the previous
            // direction. The snapshot returned afterwards lets the caller confirm both values.
            TransitionContext.SlideTransition = transition;
            if (!string.IsNullOrWhiteSpace(optionId))
            {
                TransitionContext.SlideTransitionDirection = direction;
            }

            return TransitionGallerySnapshot();
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent transition gallery selection failed.");
            return AgentFailure("gallery_select_failed");
        }
    }
    /// <summary>
    /// Yields the trimmed gallery id. Missing or unparseable payloads report the failure codes from
    /// TryGetGalleryPayload.
    /// </summary>
    private static bool TryGetGalleryId(
        AgentOperationRequest request,
        out string gallery,
        out string failureCode)
    {
        gallery = null!;
        failureCode = null!;
        if (string.IsNullOrWhiteSpace(request.PayloadJson))
        {
            failureCode = "missing_payload";
            return false;
        }

        if (!TryGetGalleryPayload(request, out JObject payload, out failureCode))
        {
            return false;
        }

        gallery = GetString(payload, "gallery", "Gallery")!;
        if (string.IsNullOrWhiteSpace(gallery))
        {
            failureCode = "gallery_required";
            return false;
        }

        gallery = gallery.Trim();
        return true;
    }

    private static bool TryGetGalleryPayload(AgentOperationRequest request, out JObject payload, out string failureCode)
    {
        payload = null!;
        failureCode = null!;
        if (string.IsNullOrWhiteSpace(request.PayloadJson))
        {
            failureCode = "missing_payload";
            return false;
        }

        try
        {
            payload = JObject.Parse(request.PayloadJson);
            return true;
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "AuthoringAgent gallery operation invalid PayloadJson");
            failureCode = "invalid_payload_json";
            return false;
        }
    }

    /// <summary>
    /// Returns the text of the first name whose token is non-null. Non-string tokens come back as
    /// their JSON text, so the number 5 yields "5".
    /// </summary>
    private static string? GetString(JObject payload, params string[] names)
    {
        foreach (string name in names)
        {
            JToken? token = payload[name];
            if (token is not null && token.Type != JTokenType.Null)
            {
                return token.ToString();
            }
        }

        return null;
    }

    /// <summary>
    /// Needs only a project, unlike the format and transition operations, which also need an active
    /// slide.
    /// </summary>
    private AgentOperationResult GuidesSnapshot()
    {
        IProject? project = this.projectProvider.Project;
        if (project is null)
        {
            return AgentFailure("no_project");
        }

        return new AgentOperationResult
        {
            Succeeded = true,
            GuidesSnapshot = BuildGuidesSnapshot(project)
        };
    }
}
