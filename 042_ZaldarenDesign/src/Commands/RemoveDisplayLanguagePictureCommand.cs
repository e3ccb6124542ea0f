/*
 * Offers a ribbon command that removes the context picture's variant for the language on display,
 * in a multi-language project showing a non-primary language. Visibility and Text follow
 * IsShowingVariantLanguage. Enabled and the tooltip choice follow HasVariantForDisplayLanguage.
 */
using Zaldaren.Windows.Forms;
using Command = Zaldaren.Windows.Forms.CommandAttribute;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

public sealed class RemoveDisplayLanguagePictureCommand : BaseCommand
{
    internal RemoveDisplayLanguagePictureCommand()
    {
        Shortcut = Shortcut.None;
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.RemoveHyperlink_16x);
    }

    private static bool IsShowingVariantLanguage => Project is { IsMultiLanguageProject: true }
        && !Project.Languages.IsDisplayingPrimaryLanguage()
        && UI.Ribbon.FormatterContext.LocalizablePicture != null;

    /// <summary>
    /// The ! on LocalizablePicture depends on IsShowingVariantLanguage, evaluated first, having
    /// ruled out null.
    /// </summary>
    private static bool HasVariantForDisplayLanguage => IsShowingVariantLanguage &&
            UI.Ribbon.FormatterContext.LocalizablePicture!.HasPictureVariantForLanguage(Project.Languages.DisplayLanguage);

    public override string Text =>
        IsShowingVariantLanguage ? string.Format(Properties.Resources.RemovePictureFromLanguageMenuItemTitle,
            Project.Languages.PrimaryLanguage.DisplayName) : string.Empty;

    /// <summary>
    /// Showing a translation without its own picture gives the already-synced tooltip; with one,
    /// the formatted removal tooltip; on the primary language, empty.
    /// </summary>
    public override string ToolTipTitle => IsShowingVariantLanguage ? !HasVariantForDisplayLanguage
            ? Properties.Resources.RemovePictureFromLanguageAlreadySyncedMenuItemToolTip
            : string.Format(Properties.Resources.RemovePictureFromLanguageMenuItemToolTip,
                Project.Languages.PrimaryLanguage.DisplayName)
        : string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // With no picture in context the null-conditional makes this a no-op; no undo group is
        // opened.
        UI.Ribbon.FormatterContext.LocalizablePicture?.RemovePictureVariantForLanguage(Project.Languages.DisplayLanguage);
    }

    protected override void OnUpdate()
    {
        Visible = IsShowingVariantLanguage;
        // Visible but disabled when the displayed language has no picture variant.
        Enabled = HasVariantForDisplayLanguage;
    }
}
