/*
 * Offers a per-language menu entry that removes the context video's variant for its bound
 * Language. Visibility needs a non-primary language on display and an existing variant. Text and
 * tooltip are formatted with the primary language name in every state.
 */
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Translation;

namespace Zaldaren.Design.Commands;

public sealed class RemoveVariantVideoCommand : BaseCommand
{
    public ILanguage? Language { get; }

    /// <summary>
    /// Submenu constructor; it binds the language and sets no image or shortcut.
    /// </summary>
    internal RemoveVariantVideoCommand(ILanguage? language)
    {
        Language = language;
    }

    internal RemoveVariantVideoCommand()
    {
        Shortcut = System.Windows.Forms.Shortcut.None;
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.ExtendMovieLength_16x);
    }

    /// <summary>
    /// The Language null check comes first, so HasVideoVariantForLanguage is never called with
    /// null.
    /// </summary>
    private bool HasVariant => Language != null && Project is { IsMultiLanguageProject: true } && !Project.Languages.IsDisplayingPrimaryLanguage()
        && UI.Ribbon.FormatterContext.LocalizableVideo != null &&
        UI.Ribbon.FormatterContext.LocalizableVideo.HasVideoVariantForLanguage(Language);

    public override string Text => string.Format(Properties.Resources.RemoveVideoFromLanguageMenuItemTitle, Project.Languages.PrimaryLanguage.DisplayName);

    public override string ToolTipTitle => string.Format(Properties.Resources.RemoveVideoFromLanguageMenuItemToolTip, Project.Languages.PrimaryLanguage.DisplayName
        );

    protected override void OnExecute(params object[] values)
    {
        // A null Language makes execution a no-op.
        if (Language == null)
        {
            return;
        }
        UI.Ribbon.FormatterContext.LocalizableVideo?.RemoveVideoVariantForLanguage(Language);
    }

    protected override void OnUpdate()
    {
        Visible = HasVariant;
        // Enabled is always true; only Visible depends on HasVariant.
        Enabled = true;
    }
}
