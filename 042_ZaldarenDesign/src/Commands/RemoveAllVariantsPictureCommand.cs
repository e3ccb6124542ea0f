/*
 * Offers a ribbon command that removes the context picture's variant for every translated language
 * as one undoable change. It applies only while a multi-language project shows its primary
 * language and the formatter context holds a localizable picture with variants. OnUpdate, Text and
 * ToolTipTitle all read HasVariants, so when those conditions fail the command is hidden and
 * disabled and both strings are empty.
 */
using Zaldaren.Windows.Forms;
using Command = Zaldaren.Windows.Forms.CommandAttribute;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

public sealed class RemoveAllVariantsPictureCommand : BaseCommand
{
    internal RemoveAllVariantsPictureCommand()
    {
        Shortcut = Shortcut.None;
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.Delete_16x);
    }

    /// <summary>
    /// True only for a multi-language project showing its primary language whose context picture
    /// reports variants; a null project or null picture gives false.
    /// </summary>
    private static bool HasVariants
    {
        get
        {
            if (Project is { IsMultiLanguageProject: true } && Project.Languages.IsDisplayingPrimaryLanguage())
            {
                var texture = UI.Ribbon.FormatterContext.LocalizablePicture;
                return texture is { HasPictureVariants: true };
            }

            return false;
        }
    }


    public override string Text => HasVariants ? Properties.Resources.RemovePictureFromAllTranslationsMenuItemTitle : string.Empty;
    /// <summary>
    /// The tooltip resource is formatted with the primary language's display name as its only
    /// argument.
    /// </summary>
    public override string ToolTipTitle => HasVariants ? string.Format(Properties.Resources.RemovePictureFromAllTranslationsMenuItemToolTip, Project.Languages.PrimaryLanguage.DisplayName)
        : string.Empty;

    protected override void OnExecute(params object[] values)
    {
        var picture = UI.Ribbon.FormatterContext.LocalizablePicture;
        if (picture == null)
        {
            return;
        }

        // The picture is recorded in the undo group before any variant is removed, so one undo
        // restores them all; the group closes when undo is disposed at method exit.
        using var undo = UndoManager.BeginUndoGrouping(Properties.Resources.ChangePictureTransactionName);
        undo.Add(picture);

        foreach (var language in Project.Languages.TranslatedLanguages)
        {
            picture.RemovePictureVariantForLanguage(language);
        }
    }

    protected override void OnUpdate()
    {
        Visible = HasVariants;
        // Enabled mirrors Visible, so the command is never shown disabled.
        Enabled = Visible;
    }
}
