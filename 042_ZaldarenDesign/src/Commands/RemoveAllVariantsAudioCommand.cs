/*
 * Removes the language-variant audio from the sound being formatted, for each language of a
 * multi-language project, within one undo grouping. The command is visible only while the primary
 * language is displayed and that sound has variants. Otherwise its text and tooltip are empty.
 */
using System.Windows.Forms;
using Zaldaren.Design.Localization.View;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Removes audio to any language variants.
    /// </summary>
    public sealed class RemoveAllVariantsAudioCommand : BaseCommand
    {
        internal RemoveAllVariantsAudioCommand()
        {
            Shortcut = Shortcut.None;
            Image = StockResources.GetSharedImage(StockImages.iPod);
        }

        /// <summary>
        /// All five checks must pass: a project exists, it is multi-language, it displays its
        /// primary language, a localizable sound is being formatted, and that sound has variants.
        /// </summary>
        private static bool HasVariants
        {
            get
            {
                var port = BaseCommand.Project;
                return port is not null
                       && port.IsMultiLanguageProject
                       && port.Languages.IsDisplayingPrimaryLanguage()
                       && !ReferenceEquals(FormatterContext.LocalizableSound, null)
                       && FormatterContext.LocalizableSound.HasVariants;
            }
        }

        public override string Text
        {
            get
            {
                if (HasVariants)
                {
                    return Properties.Resources.RemoveAudioFromAllTranslationsMenuItemTitle;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                if (HasVariants)
                {
                    // The tooltip names the primary language by its display name.
                    return string.Format(Properties.Resources.RemoveAudioFromAllTranslationsMenuItemToolTip, Project.Languages.PrimaryLanguage.DisplayName);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        protected override void OnExecute(params object[] values)
        {
            if (FormatterContext.LocalizableSound != null)
            {
                // The sound is added to the grouping before any variant is removed, so the
                // removals across all languages are recorded under the ChangeAudioTransactionName
                // transaction.
                using (var transaction = BaseCommand.UndoManager.BeginUndoGrouping(Properties.Resources.ChangeAudioTransactionName))
                {
                    transaction.Add(FormatterContext.LocalizableSound);

                    foreach (var lang in Project.Languages)
                    {
                        FormatterContext.LocalizableSound.RemoveVariantForLanguage(lang);
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            Visible = HasVariants;
            // Enabled stays true; only visibility follows HasVariants. OnExecute itself checks
            // only that a localizable sound exists.
            Enabled = true;
        }
    }
}
