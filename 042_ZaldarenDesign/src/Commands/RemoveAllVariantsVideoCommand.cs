/*
 * Offers a ribbon command that removes the context video's variants for all translated languages
 * as a single undoable change. HasVariants gates visibility and the tooltip. Text is the same
 * title in every state, and OnUpdate always sets Enabled to true.
 */
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Windows.Forms;
using Command = Zaldaren.Design.Commands.Command;

namespace Zaldaren.Design.Commands;

public sealed class RemoveAllVariantsVideoCommand : BaseCommand
{
    internal RemoveAllVariantsVideoCommand()
    {
        Shortcut = System.Windows.Forms.Shortcut.None;
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.ExtendMovieLength_16x);
    }

    /// <summary>
    /// The &amp;&amp; order matters: LocalizableVideo is checked for null before HasVideoVariants
    /// is read on it.
    /// </summary>
    private static bool HasVariants => Project is { IsMultiLanguageProject: true } && Project.Languages.IsDisplayingPrimaryLanguage()
        && UI.Ribbon.FormatterContext.LocalizableVideo != null &&
        UI.Ribbon.FormatterContext.LocalizableVideo.HasVideoVariants;

    public override string Text => Properties.Resources.RemoveVideoFromAllTranslationsMenuItemTitle;
    public override string ToolTipTitle => HasVariants ? string.Format(Properties.Resources.RemoveVideoFromAllTranslationsMenuItemToolTip, Project.Languages.PrimaryLanguage.DisplayName)
        : string.Empty;

    protected override void OnExecute(params object[] values)
    {
        if (UI.Ribbon.FormatterContext.LocalizableVideo == null)
        {
            return;
        }

        ILocalizableVideo video = UI.Ribbon.FormatterContext.LocalizableVideo;

        using var undo = UndoManager.BeginUndoGrouping(Properties.Resources.ChangeVideoTransactionName);
        undo.Add(video);
        // When the video is a shape whose TimeLayerContext is set, that context joins the same
        // undo group, so one undo covers it together with the video.
        if (video is Shape { TimeLayerContext: not null } shape)
        {
            undo.Add(shape.TimeLayerContext);
        }

        // Removal runs once per translated language inside the still-open undo group.
        foreach (var language in Project.Languages.TranslatedLanguages)
        {
            video.RemoveVideoVariantForLanguage(language);
        }
    }

    protected override void OnUpdate()
    {
        Visible = HasVariants;
        Enabled = true;
    }
}
