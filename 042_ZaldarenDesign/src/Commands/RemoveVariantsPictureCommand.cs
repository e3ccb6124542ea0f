/*
 * Provides the parent ribbon entry for removing picture variants. Executing it does nothing; Menu
 * builds a new menu on each read. The menu lists one RemoveVariantPictureCommand item for each
 * translated language whose picture variant exists, sorted by display name. A
 * RemoveAllVariantsPictureCommand item is appended in the "remove" group once there are two or
 * more. The entry is visible, and then enabled, only while the primary language is on display and
 * the picture reports variants.
 */
using System.Linq;
using Zaldaren.Windows.Forms;
using Command = Zaldaren.Windows.Forms.CommandAttribute;
using Zaldaren.Design.Localization;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands;

public class RemoveVariantsPictureCommand : BaseCommand
{
    /// <summary>
    /// Group name that sets the remove-all item apart from the per-language items.
    /// </summary>
    private const string RemoveGroupName = "remove";

    public override string ToolTipTitle => string.Empty;

    public override string Text => Properties.Resources.RemovePictureMenuTitle;

    private static bool HasVariants
    {
        get
        {
            // Both project conditions must hold before the picture is read; otherwise the result
            // is false.
            if (Project is { IsMultiLanguageProject: true } && Project.Languages.IsDisplayingPrimaryLanguage())
            {
                var localizablePicture = UI.Ribbon.FormatterContext.LocalizablePicture;
                return localizablePicture is { HasPictureVariants: true };
            }

            return false;
        }
    }

    protected override void OnExecute(params object[] values)
    {
        // sub-menu
    }

    protected override void OnUpdate()
    {
        Visible = HasVariants;
        Enabled = Visible;
    }

    public RibbonMenu Menu
    {
        get
        {
            var menu = new RibbonMenu();

            var localizablePicture = UI.Ribbon.FormatterContext.LocalizablePicture;
            // Any failed condition in this nesting leaves the menu empty: no project, a
            // single-language project, or a picture with no variants.
            if (Project != null)
            {
                if (Project.IsMultiLanguageProject)
                {
                    if (localizablePicture is { HasPictureVariants: true })
                    {
                        // Candidates come from TranslatedLanguages, filtered to those with a
                        // picture variant. Example: variants in Italian and Dutch give items
                        // Dutch, Italian after sorting by DisplayName.
                        foreach (var language in Project.Languages.TranslatedLanguages.Where(language => localizablePicture.HasPictureVariantForLanguage(language)).OrderBy(language => language.DisplayName))
                        {
                            // Commands stays empty; the click action is the
                            // RemoveVariantPictureCommand bound to this language.
                            RibbonMenuItem item = new RibbonLanguageMenuItem(new MenuLanguage
                            {
                                Language = language,
                                Commands = []
                            })
                            {
                                Command = new RemoveVariantPictureCommand(language)
                            };

                            menu.Items.Add(item);
                        }

                        // Only language items exist at this point, so a single variant yields no
                        // remove-all entry.
                        if (menu.Items.Count > 1)
                        {
                            // The remove-all item reuses the instance returned by
                            // Command.GetCommand.
                            menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RemoveAllVariantsPictureCommand>(), groupName: RemoveGroupName)
                            {

                            });
                        }
                    }
                }
            }

            return menu;
        }
    }
}
