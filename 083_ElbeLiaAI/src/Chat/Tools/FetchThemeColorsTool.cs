using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.Json;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using ColorConverter = Zaldaren.Drawing.ColorConverter;

namespace ElbeLia.AI.Chat.Tools;

[Description("Fetches the list of available themes with their color schemes.")]
internal sealed class FetchThemeColorsTool : SyncToolBase<SearchThemesArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected override IToolResult Execute(string toolCallId, SearchThemesArgs args, IUndoGroup undoGroup)
    {
        // Each hex string from the caller is parsed and converted to LAB once, so every theme
        // color is compared in the same color space.
        LAB[] targetColors;
        try
        {
            targetColors = args.SimilarToColors?.Select(ColorTranslator.FromHtml).Select(ColorConverter.ColorToLab).ToArray();
        }
        catch (Exception e)
        {
            return ToolResult.Failure($"Failed to parse the requested colors, try again with valid hex or named colors. Hint at failure reason: {e.Message}");
        }
        var targetNames = args.SimilarToNames;
        
        // This is null when there is no current provider or it has no custom colors. A null result
        // is reported as a failure, which differs from an empty match list.
        var fetched = ThemesProvider.Current?.CustomColors?.ToArray()?
            .Where(t => ThemeNameSearch(t, targetNames))
            .Where(t => ThemeColorSearch(t, targetColors))
            .ToArray();

        // An empty array is not caught here. Filters that match nothing still succeed with an
        // empty list.
        if (fetched == null)
        {
            return ToolResult.Failure("A problem occurred while trying to fetch the available theme colors.");
        }

        // Building the models and summaries can throw. The message goes back to the caller as a
        // hint so the query can be retried.
        try
        {
            return args.ReturnFormat switch
            {
                ThemeReturnFormat.FullDetails => ToolResult.Success(fetched.Select(themeColors => new ThemeColorsModel(themeColors)).ToArray()),
                ThemeReturnFormat.Summary => ToolResult.Success(fetched.Select(GetThemeSummary).ToArray()),
                ThemeReturnFormat.NameOnly => ToolResult.Success(fetched.Select(themeColor => themeColor.Name).ToArray()),
                _ => ToolResult.Failure($"Unknown ReturnFormat {args.ReturnFormat}"),
            };
        }
        catch (Exception e)
        {
            return ToolResult.Failure($"Failed to generate response, try again with a different query. Hint at failure reason: {e.Message}");
        }
    }

    private static bool ThemeNameSearch(IThemeColors t, string[] targetNames)
    {
        // A null or empty name list disables this filter.
        if (targetNames is not { Length: not 0 })
        {
            return true; // No name search means all themes match
        }
        // A theme matches if any requested name is a case-insensitive substring of its name. For
        // example, "blue" matches "Ocean Blue".
        return targetNames.Any(tn => t.Name.Contains(tn, StringComparison.OrdinalIgnoreCase));
    }

    private static bool ThemeColorSearch(IThemeColors t, LAB[] targetColors)
    {
        if (targetColors is not { Length: not 0 })
        {
            return true; // No color search means all themes match.
        }
        // Every ThemeColorType value is checked here, Alias included. The summary skips Alias.
        var names = Enum.GetValues(typeof(ThemeColorType));

        foreach (ThemeColorType name in names)
        {
            var color = t.GetColor(name, ThemeColorScheme.Original);
            var checkLabColor = ColorConverter.ColorToLab(color);
            // A theme matches once any one of its colors is within 40 LAB difference units of any
            // target color.
            if (targetColors.Any(tc => tc.Difference(checkLabColor) <= 40))
            {
                return true;
            }
        }

        return false;
    }

    private static ThemeColorSummaryModel GetThemeSummary(IThemeColors fullTheme)
    {
        // 1. Convert all theme colors to LAB color space for comparison
        // Map LabColor -> original System.Drawing.Color
        var colorToLabMapping = new Dictionary<LAB, Color>();
        
        // This list keeps duplicate colors. The dictionary keys collapse them, so identical colors
        // share one entry.
        var labs = new List<LAB>();

        // All colors have been converted into our LAB
        foreach (var themeColorType in Enum.GetValues<ThemeColorType>())
        {
            // Alias is left out of the summary.
            if (themeColorType == ThemeColorType.Alias)
            {
                continue;
            }
            
            var color = fullTheme.GetColor(themeColorType, ThemeColorScheme.Original);
            var labColor = ColorConverter.ColorToLab(color);
            colorToLabMapping[labColor] = color;
            labs.Add(labColor);
        }
        
        // 2. Cache the color difference between all colors to avoid recalculating
        // A dictionary is faster for O(1) lookups in the inner loop.
        var colorDiff = new Dictionary<(LAB c1, LAB c2), double>();
        // These distinct LAB values are the keys for the pairwise difference cache.
        var distictLabColors = colorToLabMapping.Keys.ToList();
        
        // Calculate upper triangle, no need to calculate diff from A to A
        foreach (var lab in distictLabColors)
        {
            // The self-difference is zero so the sum-of-differences lookup can include each color
            // paired with itself.
            colorDiff[(lab, lab)] = 0;
        }

        for (var index1 = 0; index1 < distictLabColors.Count; index1++)
        {
            for (var index2 = index1 + 1; index2 < distictLabColors.Count; index2++)
            {
                var color1 = distictLabColors[index1];
                var color2 = distictLabColors[index2];
                
                var diff = color1.Difference(color2);
                // Store for both (color1, color2) and (color2, color1) to allow direct lookup
                colorDiff[(color1, color2)] = diff;
                colorDiff[(color2, color1)] = diff;
            }
        }

        // 3. Find the "Most Square" color (the core starting color)
        // We find the color that has the smallest total difference to all others.
        var squareColor = labs.MinBy(color => 
            labs.Sum(other => colorDiff[(color, other)]));

        // The color with the smallest total difference to all others is chosen first. The other
        // two are picked to be as far from the chosen colors as possible.
        var selectedColors = new List<LAB>(3) { squareColor };
        
        // 4. Select the next two colors to maximize the minimum distance (diversity)
        // This is a simple greedy algorithm
        while (selectedColors.Count < 3)
        {
            // Find colors not yet selected
            var remainingColors = labs.Where(lab => !selectedColors.Contains(lab)).ToList();
            
            // Colors equal to a chosen one are excluded. A theme with fewer than three distinct
            // colors therefore yields fewer than three hex strings. For example, two distinct
            // colors give two.
            if (!remainingColors.Any())
            {
                break; 
            }

            // We search for the candidate color that maximizes its Minimum distance to the set of selected colors.
            var bestCandidate = remainingColors
                .MaxBy(candidate => selectedColors
                    .Min(chosen => colorDiff[(candidate, chosen)]));

            // The greedy choice takes the candidate whose nearest chosen color is farthest away.
            selectedColors.Add(bestCandidate);
        }
        
        // 5. Convert chosen LAB colors back to RGB hex strings for the output
        var chosenHexStrings = selectedColors
            .Select(lab => colorToLabMapping[lab])
            .Select(rgb => rgb.GetColorString(ColorFormat.Hex))
            .ToArray();

        // 6. Return the summary object
        return new ThemeColorSummaryModel
        {
            Name = fullTheme.Name,
            Colors = chosenHexStrings
        };
    }
}
