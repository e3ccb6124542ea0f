/*
 * Provides the parent ribbon entry for removing audio variants. Executing it does nothing; its
 * Menu property builds a new menu on each read. That menu has one RemoveVariantAudioCommand item
 * for each non-primary language that has a sound variant, sorted by display name. When at least
 * two language items exist, the shared RemoveAllVariantsAudioCommand is appended in the "remove"
 * group. Visibility follows HasVariants, which needs the primary language on display.
 */
using System.Linq;
using Zaldaren.Design.Localization;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Command = Zaldaren.Design.Commands.Command;

namespace Zaldaren.Design.Commands;

public class RemoveVariantsAudioCommand : BaseCommand
{
    /// <summary>
    /// Group name that sets the remove-all item apart from the per-language items.
    /// </summary>
    private const string RemoveGroupName = "remove";

    public override string ToolTipTitle => string.Empty;

    public override string Text => Properties.Resources.RemoveAudioMenuTitle;

    private static bool HasVariants
    {
        get
        {
            return Project is { IsMultiLanguageProject: true } && Project.Languages.IsDisplayingPrimaryLanguage()
                && UI.Ribbon.FormatterContext.LocalizableSound != null
                && UI.Ribbon.FormatterContext.LocalizableSound.HasVariants;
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

            var localizableSound = UI.Ribbon.FormatterContext.LocalizableSound;
            // Any failed condition in this nesting leaves the menu empty: no project, a
            // single-language project, or a sound with no variants.
            if (Project != null)
            {
                if (Project.IsMultiLanguageProject)
                {
                    if (localizableSound is { HasVariants: true })
                    {
                        var primaryLanguage = Project.Languages.PrimaryLanguage;

                        // Scans all project languages, drops the primary one with Equals, and
                        // keeps those with a variant. Example: primary English and variants in
                        // Spanish and French give items French, Spanish in that order.
                        foreach (
                            var language in
                            Project.Languages.Where(language =>
                                    !Equals(language, primaryLanguage) && localizableSound.HasVariantForLanguage(language))
                                .OrderBy(language => language.DisplayName))
                        {
                            // Commands stays empty; the item's action comes from Command, a fresh
                            // RemoveVariantAudioCommand bound to this language.
                            RibbonMenuItem item = new RibbonLanguageMenuItem(new MenuLanguage
                            {
                                Language = language,
                                Commands = []
                            })
                            {
                                Command = new RemoveVariantAudioCommand(language)
                            };

                            menu.Items.Add(item);
                        }

                        // At this point the count holds only language items, so remove-all appears
                        // for two or more languages and never for just one.
                        if (menu.Items.Count > 1)
                        {
                            // The remove-all entry uses the instance returned by
                            // Command.GetCommand, not a new one like the per-language items.
                            menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RemoveAllVariantsAudioCommand>(), groupName: RemoveGroupName)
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
