/*
 * Provides the parent ribbon entry for removing video variants. Executing it does nothing; Menu
 * builds a new menu on each read. The menu lists one RemoveVariantVideoCommand item for each
 * translated language whose video variant exists, sorted by display name.
 * RemoveAllVariantsVideoCommand is appended in the "remove" group when there are at least two.
 * Visibility follows HasVariants, and Enabled is always true.
 */
using System.Linq;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Command = Zaldaren.Design.Commands.Command;

namespace Zaldaren.Design.Commands;

public class RemoveVariantsVideoCommand : BaseCommand
{
    /// <summary>
    /// Group name that sets the remove-all item apart from the per-language items.
    /// </summary>
    private const string RemoveGroupName = "remove";

    public override string ToolTipTitle => string.Empty;

    public override string Text => Properties.Resources.RemoveVideoMenuTitle;

    private static bool HasVariants
    {
        get
        {
            // The video is read only after both project conditions pass; otherwise the result is
            // false.
            if (Project is { IsMultiLanguageProject: true } && Project.Languages.IsDisplayingPrimaryLanguage())
            {
                var localizablePicture = UI.Ribbon.FormatterContext.LocalizableVideo;
                return localizablePicture is { HasVideoVariants: true };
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
        Enabled = true;
    }

    public RibbonMenu Menu
    {
        get
        {
            var menu = new RibbonMenu();

            var localizableVideo = UI.Ribbon.FormatterContext.LocalizableVideo;
            // Any failed condition in this nesting leaves the menu empty: no project, a
            // single-language project, or a video with no variants.
            if (Project != null)
            {
                if (Project.IsMultiLanguageProject)
                {
                    if (localizableVideo is { HasVideoVariants: true })
                    {
                        // Filters TranslatedLanguages to those with a video variant and sorts them
                        // by DisplayName. Example: variants in Polish and Czech give items Czech,
                        // Polish.
                        foreach (var language in Project.Languages.TranslatedLanguages.Where(language => localizableVideo.HasVideoVariantForLanguage(language)).OrderBy(language => language.DisplayName))
                        {
                            // Commands stays empty; the click action is the
                            // RemoveVariantVideoCommand bound to this language.
                            RibbonMenuItem item = new RibbonLanguageMenuItem(new MenuLanguage
                            {
                                Language = language,
                                Commands = []
                            })
                            {
                                Command = new RemoveVariantVideoCommand(language)
                            };

                            menu.Items.Add(item);
                        }

                        // Only per-language items are counted here, so remove-all needs at least
                        // two languages with variants.
                        if (menu.Items.Count > 1)
                        {
                            // The remove-all item reuses the instance returned by
                            // Command.GetCommand rather than a new instance.
                            menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RemoveAllVariantsVideoCommand>(), groupName: RemoveGroupName)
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
