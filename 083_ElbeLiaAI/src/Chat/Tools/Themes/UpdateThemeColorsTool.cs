/*
 * Creates a new custom theme colour set, or rewrites an existing one, from a model supplied by the
 * chat. Execute routes to Edit when EditThemeName is set. Edit falls back to New when no
 * case-insensitive name match is a ThemeColors instance. Both paths fill the theme through
 * ProjectModelHelper, save it through the theme-colours view model and return the resulting model
 * tagged with IsEdit.
 */
using System.ComponentModel;
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Theme;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Themes.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Themes;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

[Description("Updates the theme colors of the project.")]
internal sealed class UpdateThemeColorsTool(ProjectModelHelper projectModelHelper, IStorylineContext storylineContext) : SyncToolBase<UpdateThemeColorsToolArgs>, ISupportUndo
{
    public override ResponseType ResponseType => ResponseType.Generation;
    public string UndoActionName => Resources.UpdateThemeColorsToolUndoAction;

    protected sealed override IToolResult Execute(string toolCallId, UpdateThemeColorsToolArgs args, IUndoGroup undoGroup)
    {
        if (!string.IsNullOrEmpty(args.EditThemeName))
        {
            return Edit(args, undoGroup);
        }

        return New(args);
    }

    private IToolResult New(UpdateThemeColorsToolArgs args)
    {
        ThemeColors themeColors = new();
        projectModelHelper.PopulateThemeColors(args.ThemeColors, themeColors);

        new Zaldaren.Design.UI.NewThemeColorsWindow.NewThemeColorsViewModel(themeColors).SaveTheme();

        RibbonNewThemeColorsCommand.SetNewThemeColors(themeColors);
        Zaldaren.Design.Commands.Command.GetCommand<RibbonThemeColorsCommand>().Update();

        // The saved theme's file name and name are copied back so the result reports what was
        // stored.
        args.ThemeColors.FileName = themeColors.Filename;
        args.ThemeColors.Name = themeColors.Name;

        return Success(args.ThemeColors, edit: false);
    }

    private IToolResult Edit(UpdateThemeColorsToolArgs args, IUndoGroup undoGroup)
    {
        ThemeColors themeColors = storylineContext.ThemesProvider.CustomColors.ToArray().FirstOrDefault(tc => tc.Name.Equals(args.EditThemeName, StringComparison.OrdinalIgnoreCase)) as ThemeColors;
        if (themeColors is null)
        {
            return New(args);
        }

        // The existing theme is registered with the undo group before its colours are overwritten;
        // New has no such step.
        undoGroup.Add(themeColors);
        projectModelHelper.PopulateThemeColors(args.ThemeColors, themeColors);

        new Zaldaren.Design.UI.NewThemeColorsWindow.NewThemeColorsViewModel(themeColors, isEdit: true).SaveTheme();
        themeColors.NotifyChanged();

        // The returned model is rebuilt from the stored theme instead of echoing the request.
        args.ThemeColors = new ThemeColorsModel(themeColors);
        return Success(args.ThemeColors, edit: true);
    }

    private static UpdateThemeColorsToolResult Success(ThemeColorsModel themeColors, bool edit)
    {
        UpdateThemeColorsToolResult result = ToolResult.Success<UpdateThemeColorsToolResult>(themeColors);
        result.IsEdit = edit;
        return result;
    }
}

/// <summary>
/// An ordinary tool result that also records whether the theme was edited or newly created.
/// </summary>
internal sealed class UpdateThemeColorsToolResult : ToolResult
{
    public bool IsEdit { get; set; }
}
