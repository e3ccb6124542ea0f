/*
 * Offers a per-language menu entry that removes the context sound's variant for the Language it
 * was built with. RemoveVariantsAudioCommand creates one for each non-primary language that has a
 * sound variant.
 */
using Zaldaren.Translation;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

public sealed class RemoveVariantAudioCommand : BaseCommand
{
    public ILanguage? Language { get; }

    /// <summary>
    /// Constructor used for submenu items; it sets Language but no image or shortcut.
    /// </summary>
    internal RemoveVariantAudioCommand(ILanguage? language)
    {
        Language = language;
    }

    /// <summary>
    /// This constructor sets image and shortcut but leaves Language null.
    /// </summary>
    internal RemoveVariantAudioCommand()
    {
        Shortcut = System.Windows.Forms.Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.LocalizeableMenu_16x);
    }

    /// <summary>
    /// Language! asserts non-null. Besides a variant for Language, the entry also needs a
    /// non-primary language on display.
    /// </summary>
    private bool HasVariant => Project is { IsMultiLanguageProject: true } && !Project.Languages.IsDisplayingPrimaryLanguage()
        && FormatterContext.LocalizableSound != null &&
        FormatterContext.LocalizableSound.HasVariantForLanguage(Language!);

    public override string Text => HasVariant ? string.Format(Properties.Resources.RemoveAudioFromLanguageMenuItemTitle, Project.Languages.PrimaryLanguage.DisplayName)
        : string.Empty;

    public override string ToolTipTitle => HasVariant ? string.Format(Properties.Resources.RemoveAudioFromLanguageMenuItemToolTip,
            Project.Languages.PrimaryLanguage.DisplayName)
        : string.Empty;

    protected override void OnExecute(params object[] values)
    {
        if (FormatterContext.LocalizableSound != null)
        {
            // Only a null sound is guarded; the stored Language is passed as is.
            FormatterContext.LocalizableSound.RemoveVariantForLanguage(Language);
        }
    }

    protected override void OnUpdate()
    {
        Visible = HasVariant;
        // Visibility alone follows HasVariant; Enabled is set true unconditionally.
        Enabled = true;
    }
}
