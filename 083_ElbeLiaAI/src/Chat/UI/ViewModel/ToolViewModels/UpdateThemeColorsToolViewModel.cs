/*
 * Shows the colors of a theme returned by a tool as named swatches, with one button that opens the
 * editor for the matching custom theme in the project. The constructor builds the swatches from
 * the tool's model, subscribes to throttled theme-change messages, and wires up the edit command
 * and its button. The project theme is found by a case-insensitive file-name match among the
 * provider's custom colors. PopulateThemeColors records that theme's hash code, and each later
 * change message enables editing only while the live theme still has that hash. Dispose ends the
 * message subscription before the base cleanup runs.
 */
using Undo = Zaldaren.Undo;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Theme;
using Zaldaren.Reactive;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Themes;
using Zaldaren.Wpf;
using Color = System.Drawing.Color;
using Resources = ElbeLia.AI.Properties.Resources;
using System;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal sealed class UpdateThemeColorsToolViewModel : ToolViewModelBase
{
    private string themeColorHeader;
    private ThemeColorsModel themeColorsModel;
    private IDisposable themesChangedSubscription;
    /// <summary>
    /// Set at the end of each PopulateThemeColors; it is 0 when no project theme matched.
    /// </summary>
    private int currentHashCode;
    private readonly bool isEdit;

    private readonly ProjectModelHelper projectModelHelper;
    private readonly IStorylineContext storylineContext;

    private readonly ToolButtonViewModel editButtonViewModel;

    public UpdateThemeColorsToolViewModel(UpdateThemeColorsToolResult toolResult, ProjectModelHelper projectModelHelper, IStorylineContext storylineContext, Undo.IUndoGroup undoGroup)
        : base(storylineContext, undoGroup)
    {
        this.projectModelHelper = projectModelHelper;
        this.storylineContext = storylineContext;
        this.isEdit = toolResult.IsEdit;
        // Must exist before PopulateThemeColors runs, because that method clears and refills it.
        this.ColorItems = [];

        // Populate each theme.
        if (toolResult.ToolResponse is ThemeColorsModel model)
        {
            this.PopulateThemeColors(model);
        }

        // Subscribe to theme changes.
        this.themesChangedSubscription = Zaldaren.ApplicationDispatcher.Messages
            .Observe(typeof(ThemesMessages.ThemeColorsChanged), typeof(ThemesMessages.CustomThemesChanged))
            .Throttle(TimeSpan.FromMilliseconds(100))
            .ObserveOnCurrentScheduler()
            .Subscribe(_ => this.NotifyThemeColorsChanged());

        // Commands
        this.EditThemeColorsCommand = new Command(() =>
        {
            var projectThemeColors = this.GetProjectThemeColors();
            if (projectThemeColors is null)
            {
                return;
            }

            // If the editor reports false, the model, swatches and recorded hash all stay as they
            // were.
            bool result = storylineContext.EditTheme(projectThemeColors);
            if (!result)
            {
                return;
            }

            // Repopulating refreshes the swatches and records the post-edit hash, so later change
            // checks compare against the edited theme.
            this.themeColorsModel = new(projectThemeColors);
            this.PopulateThemeColors(this.themeColorsModel);

            // Notify theme colour changes.
            projectThemeColors.NotifyChanged();
        });

        // Edit button.
        this.editButtonViewModel = new(
            this.EditThemeColorsCommand,
            Resources.EditThemeColorsButtonText,
            Resources.EditThemeColorsButtonToolTip
            );
        this.Buttons.Add(this.editButtonViewModel);
        // Raised so that bindings re-read AreButtonsHidden now that Buttons holds the edit button.
        this.NotifyPropertyChanged(nameof(ToolViewModelBase.AreButtonsHidden));
    }

    public override void Dispose()
    {
        // Nulling the field after disposing it means a second Dispose call skips the subscription.
        this.themesChangedSubscription?.Dispose();
        this.themesChangedSubscription = null;

        base.Dispose();
    }

    private void NotifyThemeColorsChanged()
    {
        var projectThemeColors = this.GetProjectThemeColors();

        // If the hash is different, this is potentially a different theme being saved - which cannot be modified in this state anymore. If it's the same, it's the one being saved - we can keep it live.
        this.editButtonViewModel.Enabled = (projectThemeColors is not null) && (projectThemeColors.GetHashCode() == this.currentHashCode);
    }

    private IThemeColors GetProjectThemeColors()
    {
        // When the provider is missing, the empty fallback yields null. Before any model is set,
        // the file name is null, and no theme's Filename equals it.
        return (this.storylineContext.ThemesProvider?.CustomColors ?? [])
            .Cast<IThemeColors>()
            .FirstOrDefault(customThemeColors => customThemeColors.Filename.Equals(this.themeColorsModel?.FileName, StringComparison.OrdinalIgnoreCase));
    }

    public override string Title => Resources.UpdateThemeColorsToolViewTitle;

    public string ThemeColorHeader
    {
        get => this.themeColorHeader;
        private set => this.SetField(ref this.themeColorHeader, value);
    }

    public ObservableCollection<ColorItem> ColorItems { get; }

    public ICommand EditThemeColorsCommand { get; }

    private void PopulateThemeColors(ThemeColorsModel model)
    {
        this.ColorItems.Clear();

        this.themeColorsModel = model;
        ThemeColors themeColors = new();
        this.projectModelHelper.PopulateThemeColors(this.themeColorsModel, themeColors);

        void AddColor(Color color, string name)
        {
            this.ColorItems.Add(new(color.MakeFrozenBrush(), name));
        }

        // Sixteen swatches in a fixed order: four light and dark colors, six accents, hyperlink,
        // control, quiz correct and incorrect, and two custom colors.
        AddColor(themeColors.Light1, Resources.ThemeColorLight1);
        AddColor(themeColors.Dark1, Resources.ThemeColorDark1);
        AddColor(themeColors.Light2, Resources.ThemeColorLight2);
        AddColor(themeColors.Dark2, Resources.ThemeColorDark2);
        AddColor(themeColors.Accent1, Resources.ThemeColorAccent1);
        AddColor(themeColors.Accent2, Resources.ThemeColorAccent2);
        AddColor(themeColors.Accent3, Resources.ThemeColorAccent3);
        AddColor(themeColors.Accent4, Resources.ThemeColorAccent4);
        AddColor(themeColors.Accent5, Resources.ThemeColorAccent5);
        AddColor(themeColors.Accent6, Resources.ThemeColorAccent6);

        AddColor(themeColors.Hyperlink, Resources.ThemeColorHyperlink);
        AddColor(themeColors.Control1, Resources.ThemeColorControl1);

        AddColor(themeColors.Correct, Resources.ThemeColorQuizCorrect);
        AddColor(themeColors.Incorrect, Resources.ThemeColorQuizIncorrect);
        AddColor(themeColors.Custom1, Resources.ThemeColorCustom1);
        AddColor(themeColors.Custom2, Resources.ThemeColorCustom2);

        // isEdit is fixed at construction and picks the header format; the theme name fills the
        // placeholder.
        this.ThemeColorHeader = string.Format(this.isEdit ? Resources.UpdateThemeColorsNameLabelEditMarkdownFormatString : Resources.UpdateThemeColorsNameLabelMarkdownFormatString, themeColors.Name);

        // This runs after themeColorsModel is assigned because GetProjectThemeColors matches on
        // that model's file name.
        this.currentHashCode = this.GetProjectThemeColors()?.GetHashCode() ?? 0;
    }
}
