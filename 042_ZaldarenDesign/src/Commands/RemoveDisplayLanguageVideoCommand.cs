/*
 * Offers a ribbon command that removes the context video's variant for the language currently on
 * display. Visibility follows IsShowingVariantLanguage, which needs a multi-language project, a
 * non-primary language on display and a video in context. Enabled follows whether that language
 * has its own variant.
 */
using Zaldaren.Windows.Forms;
using Command = Zaldaren.Design.Commands.Command;

namespace Zaldaren.Design.Commands;

public sealed class RemoveDisplayLanguageVideoCommand : BaseCommand
{
    internal RemoveDisplayLanguageVideoCommand()
    {
        Shortcut = System.Windows.Forms.Shortcut.None;
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.RemoveHyperlink);
    }

    private static bool IsShowingVariantLanguage => Project is { IsMultiLanguageProject: true }
        && !Project.Languages.IsDisplayingPrimaryLanguage()
        && UI.Ribbon.FormatterContext.LocalizableVideo != null;

    /// <summary>
    /// The ! relies on the preceding IsShowingVariantLanguage check, which short-circuits when no
    /// video is in context.
    /// </summary>
    private static bool HasVariantForDisplayLanguage => IsShowingVariantLanguage &&
            UI.Ribbon.FormatterContext.LocalizableVideo!.HasVideoVariantForLanguage(Project.Languages.DisplayLanguage);

    /// <summary>
    /// Returns null, not an empty string, when no variant language is being shown.
    /// </summary>
    public override string Text => IsShowingVariantLanguage ? string.Format(
        Properties.Resources.RemoveVideoFromLanguageMenuItemTitle,
        Project.Languages.PrimaryLanguage.DisplayName) : null;
    /// <summary>
    /// Any case without a display-language variant, a primary-language view included, falls back to
    /// the already-synced tooltip.
    /// </summary>
    public override string ToolTipTitle => HasVariantForDisplayLanguage ? string.Format(
        Properties.Resources.RemoveVideoFromLanguageMenuItemToolTip,
        Project.Languages.PrimaryLanguage.DisplayName) :
        Properties.Resources.RemoveVideoFromLanguageAlreadySyncedMenuItemToolTip;

    protected override void OnExecute(params object[] values)
    {
        UI.Ribbon.FormatterContext.LocalizableVideo?.RemoveVideoVariantForLanguage(Project.Languages.DisplayLanguage);
    }

    protected override void OnUpdate()
    {
        Visible = IsShowingVariantLanguage;
        Enabled = HasVariantForDisplayLanguage;
    }
}
