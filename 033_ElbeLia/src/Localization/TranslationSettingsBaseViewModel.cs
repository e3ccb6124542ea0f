/*
 * Holds the shared state behind a translation settings screen: the glossary list, the selected
 * glossary, and whether the previously used glossary no longer exists. Derived classes supply the
 * tooltip bold list and the deleted and empty-list messages. The constructor sorts the glossaries
 * and picks the starting selection. Every change of selection rebuilds the tooltip of target
 * languages. Setters raise change events for their own property and for the computed properties
 * that depend on it.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Configuration;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;

namespace ElbeLia.Localization
{
    public abstract class TranslationSettingsBaseViewModel : NotifyPropertyChangedSource
    {
        private ObservableCollection<TranslationGlossary> translationGlossaries;
        private TranslationGlossary  glossarySelection;
        private bool previousGlossaryWasDeleted;
        private string glossaryTargetTagsTooltipText;

        /// <summary>
        /// The glossary passed to the constructor, kept for derived classes; it is matched to the
        /// list by GroupId.
        /// </summary>
        protected readonly GlossaryMeta previousTranslationGlossary;


        public abstract ICollection<string> LanguagesToBoldInTooltip { get; }

        public abstract bool ShowPreviousGlossaryWasDeletedMessage { get; }

        public abstract string NoGlossariesMessage { get; }


        /// <summary>
        /// Sorts default glossaries first, then by name, so a list of A, B (default) and C becomes
        /// B, A, C.
        /// </summary>
        protected TranslationSettingsBaseViewModel(IEnumerable<TranslationGlossary> glossaries, GlossaryMeta existingGlossary)
        {
            previousTranslationGlossary = existingGlossary;

            TranslationGlossaries = new ObservableCollection<TranslationGlossary>(glossaries.OrderByDescending(glossary => glossary.IsDefault)
                                                                                             .ThenBy(glossary => glossary.Name));
            var glossary = TranslationGlossaries?.FirstOrDefault(glossary => glossary.GroupId == existingGlossary?.GroupId);
            // Writes the field directly, so no change events fire during construction; the flag is
            // true only when an existing glossary was given but its GroupId matched none in the
            // list.
            previousGlossaryWasDeleted = glossary == null && existingGlossary != null;
            // Falls back to the first default glossary, then to the first item, or null when the
            // list is empty. The setter calls LanguagesToBoldInTooltip before any derived
            // constructor body has run, so overrides must work in that state.
            GlossarySelection          = glossary ?? TranslationGlossaries?.FirstOrDefault(g => g.IsDefault) ?? TranslationGlossaries?.FirstOrDefault();
        }


        public ObservableCollection<TranslationGlossary> TranslationGlossaries
        {
            get => translationGlossaries;
            // HasGlossaries is computed from this collection, so a new collection raises a change
            // event for it too.
            set
            {
                if (translationGlossaries != value)
                {
                    translationGlossaries = value;
                    NotifyPropertyChanged(nameof(TranslationGlossaries));
                    NotifyPropertyChanged(nameof(HasGlossaries));
                }
            }
        }

        public TranslationGlossary  GlossarySelection
        {
            get => glossarySelection;
            set
            {
                if (glossarySelection != value)
                {
                    glossarySelection = value;
                    NotifyPropertyChanged(nameof(GlossarySelection));
                    UpdateGlossaryTargetTagsTooltipText();
                }
            }
        }

        public bool PreviousGlossaryWasDeleted
        {
            get => previousGlossaryWasDeleted;
            // The three abstract or computed members raised here may read this flag, so bindings
            // re-read them on each change.
            set
            {
                if (previousGlossaryWasDeleted != value)
                {
                    previousGlossaryWasDeleted = value;
                    NotifyPropertyChanged(nameof(PreviousGlossaryWasDeleted));
                    NotifyPropertyChanged(nameof(ShowPreviousGlossaryWasDeletedMessage));
                    NotifyPropertyChanged(nameof(ShowNoGlossariesMessage));
                    NotifyPropertyChanged(nameof(NoGlossariesMessage));
                }
            }
        }

        public string GlossaryDeletedMessage => Resources.MissingGlossaryMessage;

        public string GlossaryTargetTagsTooltipText
        {
            get => glossaryTargetTagsTooltipText;
            protected set
            {
                if (glossaryTargetTagsTooltipText != value)
                {
                    glossaryTargetTagsTooltipText = value;
                    NotifyPropertyChanged(nameof(GlossaryTargetTagsTooltipText));
                }
            }
        }

        /// <summary>
        /// A null collection yields false, because a lifted comparison with null is false.
        /// </summary>
        public bool HasGlossaries => TranslationGlossaries?.Count > 0;

        public string TranslationGlossaryPlaceholderText => HasGlossaries ? Resources.SelectGlossary : Resources.NoGlossariesAvailable;

        protected static bool IsNovaCreditUser => Features.LocalizationConsumesNovaCredits.IsAvailable();

        /// <summary>
        /// Shown only to users without the credit feature who have no glossaries.
        /// </summary>
        public bool ShowNoGlossariesMessage => !IsNovaCreditUser && !HasGlossaries;

        /// <summary>
        /// Builds a comma-separated list of display names for the selected glossary's target tags.
        /// Tags in LanguagesToBoldInTooltip are wrapped in b tags, so for tags de-DE and fr-FR with
        /// only fr-FR bold the result is "name of de-DE, &lt;b&gt;name of fr-FR&lt;/b&gt;".
        /// </summary>
        protected void UpdateGlossaryTargetTagsTooltipText()
        {
            // With no selection, or a null or empty tag list, the tooltip is cleared to an empty
            // string.
            if (GlossarySelection == null || !(GlossarySelection.TargetLanguageTags?.Count > 0))
            {
                GlossaryTargetTagsTooltipText = string.Empty;
                return;
            }

            GlossaryTargetTagsTooltipText = string.Join(", ", GlossarySelection.TargetLanguageTags
                                                                            .Select(tag =>
                                                                                    {
                                                                                        var output = CultureInfoFactory.GetCultureInfo(tag).DisplayName;
                                                                                        return LanguagesToBoldInTooltip.Contains(tag) ? $"<b>{output}</b>" : output;
                                                                                    }));
            NotifyPropertyChanged(nameof(GlossaryTargetTagsTooltipText));
        }
    }
}
