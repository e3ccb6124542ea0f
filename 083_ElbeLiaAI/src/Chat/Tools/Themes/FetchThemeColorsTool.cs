/*
 * Answers a chat tool call with the project's custom theme colour sets, optionally filtered by
 * name substring and by colour closeness in LAB space. Execute parses the requested colours and
 * applies both filters to a snapshot of ThemesProvider.Current.CustomColors. It then projects the
 * remaining themes as full models, three-colour summaries or bare names. Any exception in parsing
 * or projection becomes a failure result, with the message passed back as a hint instead of
 * propagating.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System;
using System.Drawing;
using System.Globalization;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Themes.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using ColorConverter = Zaldaren.Drawing.ColorConverter;

namespace ElbeLia.AI.Chat.Tools.Themes;

[Description("Fetches the list of available themes with their color schemes.")]
internal sealed class FetchThemeColorsTool : SyncToolBase<FetchThemeColorsToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected sealed override IToolResult Execute(string toolCallId, FetchThemeColorsToolArgs args, IUndoGroup undoGroup)
    {
        // A malformed HTML color makes ColorTranslator throw here; the exception is returned as a
        // failure result.
        LAB[] targetColors;
        try
        {
            // A null SimilarToColors leaves targetColors null, which ThemeColorSearch treats as no
            // filter.
            targetColors = args.SimilarToColors?.Select(ColorTranslator.FromHtml).Select(ColorConverter.ColorToLab).ToArray();
        }
        catch (Exception ex)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Invalid color in SimilarToColors, try again with valid HTML colors. Hint at failure reason: {0}", ex.Message));
        }
        string[] targetNames = args.SimilarToNames;
        // Null-conditional access makes the result null when the provider or its colour list is
        // missing. A theme is kept only if it satisfies both filters.
        IThemeColors[] themeColors = ThemesProvider.Current?.CustomColors?.ToArray()?.Where(t => ThemeNameSearch(t, targetNames))
                                                  .Where(t => ThemeColorSearch(t, targetColors)).ToArray();

        if (themeColors is null)
        {
            return ToolResult.Failure("A problem occurred while trying to fetch the available theme colors.");
        }

        try
        {
            return
                args.ReturnFormat switch
                {
                    ThemeReturnFormat.FullDetails => ToolResult.Success(themeColors.Select((Func<IThemeColors, ThemeColorsModel>)(themeColors => new ThemeColorsModel(themeColors))).ToArray()),
                    ThemeReturnFormat.Summary     => ToolResult.Success(themeColors.Select(GetThemeSummary).ToArray()),
                    ThemeReturnFormat.NameOnly    => ToolResult.Success(themeColors.Select(themeColor => themeColor.Name).ToArray()),
                    _                             => ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Unknown ReturnFormat {0}", args.ReturnFormat))
                };
        }
        catch (Exception ex)
        {
            return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Failed to generate response, try again with a different query. Hint at failure reason: {0}", ex.Message));
        }
    }

    /// <summary>
    /// An empty or null name list matches every theme. Otherwise, any one name appearing
    /// case-insensitively in the theme name is enough.
    /// </summary>
    private static bool ThemeNameSearch(IThemeColors t, string[] targetNames)
    {
        if (targetNames is null || !targetNames.Any())
        {
            return true;
        }

        return targetNames.Any(tn => t.Name.Contains(tn, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// A theme matches when any of its slots lies within a LAB difference of 40 of any target
    /// colour, so one close slot is enough.
    /// </summary>
    private static bool ThemeColorSearch(IThemeColors t, LAB[] targetColors)
    {
        if (targetColors is null || !targetColors.Any())
        {
            return true;
        }

        // Unlike the summary, slots without a colour are not skipped here.
        foreach (ThemeColorType themeColorType in Enum.GetValues(typeof(ThemeColorType)))
        {
            Color checkColor = t.GetColor(themeColorType, ThemeColorScheme.Default);
            LAB checkLabColor = ColorConverter.ColorToLab(checkColor);
            if (targetColors.Any(tc => tc.Difference(checkLabColor) <= 40))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Picks up to three spread-out colours. It starts from the most central colour, then
    /// repeatedly adds the colour whose nearest already-chosen colour is farthest away. For X, Y
    /// and Z with distances XY 10, XZ 50 and YZ 45, the sums are 60, 55 and 95, so Y starts. Z
    /// follows because its nearest distance of 45 beats X's 10, and X comes last.
    /// </summary>
    private static ThemeColorSummaryModel GetThemeSummary(IThemeColors fullTheme)
    {
        Dictionary<LAB, Color> colorToLabMapping = new Dictionary<LAB, Color>();
        List<LAB> labs = new List<LAB>();
        foreach (ThemeColorType colorType in Enum.GetValues(typeof(ThemeColorType)))
        {
            // Slots that hold no colour (none, custom, link) are skipped.
            Color color = fullTheme.GetColor(colorType, ThemeColorScheme.Default);
            if (color.IsEmpty)
            {
                continue;
            }

            LAB lab = ColorConverter.ColorToLab(color);
            // Identical LAB values collapse to one key here, but labs keeps every slot, so
            // repeated colours weigh more in the centrality sum.
            colorToLabMapping[lab] = color;
            labs.Add(lab);
        }

        Dictionary<(LAB, LAB), double> colorDiff = new Dictionary<(LAB, LAB), double>();
        List<LAB> uniqueLabs = colorToLabMapping.Keys.ToList();
        foreach (LAB lab in uniqueLabs)
        {
            // Diagonal entries are needed because the sum at startPoint looks up each colour
            // against itself.
            colorDiff[(lab, lab)] = 0;
        }

        for (int i = 0; i < uniqueLabs.Count; i++)
        {
            for (int j = i + 1; j < uniqueLabs.Count; j++)
            {
                LAB labI = uniqueLabs[i];
                LAB labJ = uniqueLabs[j];
                double diff = labI.Difference(labJ);
                colorDiff[(labI, labJ)] = diff;
                colorDiff[(labJ, labI)] = diff;
            }
        }

        LAB startPoint = labs.MinBy(color => labs.Sum(other => colorDiff[(color, other)]));
        List<LAB> selectedColors = [startPoint];
        while (selectedColors.Count < 3)
        {
            // Contains also drops duplicates of colours already chosen, so a theme with fewer than
            // three distinct colours yields fewer entries.
            List<LAB> remaining = labs.Where(lab => !selectedColors.Contains(lab)).ToList();
            if (remaining.Count == 0)
            {
                break;
            }

            LAB nextColor = remaining.MaxBy(candidate => selectedColors.Min(chosen => colorDiff[(candidate, chosen)]));
            selectedColors.Add(nextColor);
        }

        // Hex strings come from the original RGB colour, not from a conversion back out of LAB.
        string[] selectedColorsHex = selectedColors
                                     .Select(lab => colorToLabMapping[lab])
                                     .Select(rgb => rgb.GetColorString(ColorFormat.Hex)).ToArray();

        return new ThemeColorSummaryModel
        {
            Name = fullTheme.Name,
            Colors = selectedColorsHex
        };
    }
}
