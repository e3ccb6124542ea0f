/*
 * Offers a ribbon command that removes the context sound's variant for the language currently on
 * display, when a multi-language project shows a non-primary language. IsShowingVariantLanguage
 * sets visibility and Text. HasVariantForDisplayLanguage sets Enabled and chooses between two
 * tooltips. After the removal, a Sound shape's audio API for that language refreshes its duration
 * and waveform.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Command = Zaldaren.Design.Commands.Command;

namespace Zaldaren.Design.Commands;

public sealed class RemoveDisplayLanguageAudioCommand : BaseCommand
{
    internal RemoveDisplayLanguageAudioCommand()
    {
        Shortcut = System.Windows.Forms.Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.RemoveHyperlink);
    }

    private static bool IsShowingVariantLanguage => Project is { IsMultiLanguageProject: true }
        && !Project.Languages.IsDisplayingPrimaryLanguage()
        && FormatterContext.LocalizableSound != null;

    /// <summary>
    /// The null-forgiving operator depends on IsShowingVariantLanguage having checked
    /// LocalizableSound for null; the &amp;&amp; short-circuit skips the call otherwise.
    /// </summary>
    private static bool HasVariantForDisplayLanguage => IsShowingVariantLanguage &&
            FormatterContext.LocalizableSound!.HasVariantForLanguage(Project.Languages.DisplayLanguage);

    public override string Text =>
        IsShowingVariantLanguage ? string.Format(Properties.Resources.RemoveAudioFromLanguageMenuItemTitle,
            Project.Languages.PrimaryLanguage.DisplayName) : string.Empty;

    /// <summary>
    /// Nested choice: a non-primary view without a variant gives the already-synced tooltip, one
    /// with a variant gives the tooltip formatted with the primary language name, and a primary
    /// view gives an empty string.
    /// </summary>
    public override string ToolTipTitle => IsShowingVariantLanguage ? !HasVariantForDisplayLanguage
            ? Properties.Resources.RemoveAudioFromLanguageAlreadySyncedMenuItemToolTip
            : string.Format(Properties.Resources.RemoveAudioFromLanguageMenuItemToolTip,
                Project.Languages.PrimaryLanguage.DisplayName)
                : string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // Only a null sound is guarded here; the language shown is taken as the target without
        // re-checking the menu conditions.
        if (FormatterContext.LocalizableSound != null)
        {
            FormatterContext.LocalizableSound.RemoveVariantForLanguage(Project.Languages.DisplayLanguage);
            if (FormatterContext.LocalizableSound is Sound soundShape)
            {
                // The API for the language can be null, hence the null-conditional calls; they run
                // after the removal so duration and waveform are recomputed without the variant.
                var apiForLanguage = soundShape.SoundTimeLayerContext.GetAudioApiForLanguage(Project.Languages.DisplayLanguage);
                apiForLanguage?.RefreshDuration();
                apiForLanguage?.RefreshWaveform();
            }
        }
    }

    protected override void OnUpdate()
    {
        Visible = IsShowingVariantLanguage;
        Enabled = HasVariantForDisplayLanguage;
    }
}
