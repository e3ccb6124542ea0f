using ElbeLia.AI.Chat.Tools.Themes;
using Design = Zaldaren.Design;
using System;
using System.ComponentModel;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Theme;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools;

[Description("Updates the theme colors of the project.")]
internal sealed class UpdateThemeColorsTool : SyncToolBase<UpdateThemeColorsArgs>, ISupportUndo
{
    private readonly ProjectModelHelper projectModelHelper;
    private readonly IStorylineContext storylineContext;

    public override ResponseType ResponseType => ResponseType.Generation;
    public string UndoActionName => Properties.Resources.UpdateThemeColorsToolUndoAction;

    public UpdateThemeColorsTool(ProjectModelHelper projectModelHelper, IStorylineContext storylineContext)
    {
        this.projectModelHelper = projectModelHelper;
        this.storylineContext = storylineContext;
    }

    /// <summary>
    /// A non-empty EditThemeName selects editing; a null or empty name always creates a new theme.
    /// </summary>
    protected override IToolResult Execute(string toolCallId, UpdateThemeColorsArgs args, IUndoGroup undoGroup)
    {
        // Determine if this updates an existing theme or creates a new one
        if (!string.IsNullOrEmpty(args.EditThemeName))
        {
            return Edit(args, undoGroup);
        }

        return New(args);
    }

    private IToolResult New(UpdateThemeColorsArgs args)
    {
        var themeColors = new ThemeColors();
        // Fills a fresh ThemeColors from the model; saving afterwards assigns its file name and
        // name.
        projectModelHelper.PopulateThemeColors(args.ThemeColors, themeColors);

        // Save the new theme
        var viewModel = new Design.UI.NewThemeColorsWindow.NewThemeColorsViewModel(themeColors, false);
        viewModel.SaveTheme();

        // Notify the ribbon
        RibbonNewThemeColorsCommand.SetNewThemeColors(themeColors);
        // The ribbon gallery is refreshed so the new set is offered straight away.
        Command.GetCommand<RibbonThemeColorsCommand>().Update();

        // Update the args with the generated file name and name
        args.ThemeColors.FileName = themeColors.Filename;
        args.ThemeColors.Name = themeColors.Name;

        return Success(args.ThemeColors, edit: false);
    }

    private IToolResult Edit(UpdateThemeColorsArgs args, IUndoGroup undoGroup)
    {
        // Find the existing theme by name
        var themeColors = storylineContext.ThemesProvider.CustomColors
            .ToArray()
            .FirstOrDefault(tc => tc.Name.Equals(args.EditThemeName, StringComparison.OrdinalIgnoreCase)) as ThemeColors;

        // An unknown name falls back to creating a theme, so the result reports IsEdit as false.
        if (themeColors is null)
        {
            // If theme not found, create a new one
            return New(args);
        }

        // Add to undo group
        undoGroup.Add(themeColors);

        // Update the theme with new colors
        projectModelHelper.PopulateThemeColors(args.ThemeColors, themeColors);

        // Save the theme - preserve the filename, don't call Filename = fileName
        var viewModel = new Design.UI.NewThemeColorsWindow.NewThemeColorsViewModel(themeColors, true);
        viewModel.SaveTheme();

        // Notify changed
        themeColors.NotifyChanged();

        // Update args with results
        args.ThemeColors = new ThemeColorsModel(themeColors);

        return Success(args.ThemeColors, edit: true);
    }

    private static UpdateThemeColorsToolResult Success(ThemeColorsModel themeColors, bool edit)
    {
        var result = ToolResults.ToolResult.Success<UpdateThemeColorsToolResult>(themeColors);
        result.IsEdit = edit;
        return result;
    }
}
