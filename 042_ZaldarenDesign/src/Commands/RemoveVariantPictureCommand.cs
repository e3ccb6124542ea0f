/*
 * Offers a per-language menu entry that removes the context picture's variant for its bound
 * Language. It is shown and enabled only when that variant exists.
 */
using System.Windows.Forms;
using Zaldaren.Translation;

namespace Zaldaren.Design.Commands;

public sealed class RemoveVariantPictureCommand : BaseCommand
{
    public ILanguage? Language { get; }

    /// <summary>
    /// Submenu constructor; it binds the language and sets no image or shortcut.
    /// </summary>
    internal RemoveVariantPictureCommand(ILanguage? language)
    {
        Language = language;
    }

    internal RemoveVariantPictureCommand()
    {
        Shortcut = Shortcut.None;
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.Delete_16x);
    }

    /// <summary>
    /// Language is checked first, so HasPictureVariantForLanguage never receives null. Which
    /// language is on display is not tested here.
    /// </summary>
    private bool HasVariant => Language != null && Project is { IsMultiLanguageProject: true }
        && UI.Ribbon.FormatterContext.LocalizablePicture != null &&
        UI.Ribbon.FormatterContext.LocalizablePicture.HasPictureVariantForLanguage(Language);

    public override string Text => HasVariant ? string.Format(Properties.Resources.RemovePictureFromLanguageMenuItemTitle, Project.Languages.PrimaryLanguage.DisplayName) : string.Empty;

    public override string ToolTipTitle => HasVariant ? string.Format(Properties.Resources.RemovePictureFromLanguageMenuItemToolTip, Project.Languages.PrimaryLanguage.DisplayName
        ) : string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // A null Language makes execution a no-op.
        if (Language == null)
        {
            return;
        }
        UI.Ribbon.FormatterContext.LocalizablePicture?.RemovePictureVariantForLanguage(Language);
    }

    protected override void OnUpdate()
    {
        Visible = HasVariant;
        // Enabled copies Visible.
        Enabled = Visible;
    }
}
