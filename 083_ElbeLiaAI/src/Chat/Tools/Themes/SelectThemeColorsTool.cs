/*
 * Applies one of the project's custom theme colour sets, found by name, through the ribbon
 * theme-colours command, passing the ApplyTo scope through unchanged.
 */
using System.ComponentModel;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Theme;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Themes.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Themes;

[Description("Selects one of the existing project theme colors.")]
internal sealed class SelectThemeColorsTool : SyncToolBase<SelectThemeColorsToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Conversation;

    protected sealed override IToolResult Execute(string toolCallId, SelectThemeColorsToolArgs args, IUndoGroup undoGroup)
    {
        // A null, blank or unmatched name all end in the same failure result, which is how the
        // empty answer allowed by the argument description is handled.
        IThemeColors theme = GetSelectedThemeColorsFromName(args.SelectedThemeColorsName);
        if (theme is null)
        {
            return ToolResult.Failure("The requested theme colors were not found in the set of existing theme colors.");
        }

        ((IThemeColorsSelector)Zaldaren.Design.Commands.Command.GetCommand<RibbonThemeColorsCommand>()).SelectThemeColors(theme, args.ApplyTo);

        return ToolResult.Success("Success");
    }

    private static IThemeColors GetSelectedThemeColorsFromName(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return null;
        }

        // Matching is exact and case-sensitive, and the first of several sets with the same name
        // wins.
        return ThemesProvider.Current.CustomColors.ToArray().FirstOrDefault(themeColors => string.Equals(themeColors.Name, name));
    }
}
