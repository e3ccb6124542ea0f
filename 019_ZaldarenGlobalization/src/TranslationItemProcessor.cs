/*
 * Chooses which text and media units go to export, translation and review. Each query pulls units
 * from a provider for a target and filters them with virtual predicates that subclasses can
 * override. The queries are lazy LINQ, so each enumeration calls the provider again. Two static
 * helpers group units by their notification owner and tell each owner before and after
 * translations are applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Translation;


namespace Zaldaren.Globalization
{
    public class TranslationItemProcessor : ITranslationItemProcessor
    {
        /// <summary>
        /// Returns a lazy query. For the Translation and Ai targets every unit is kept; for every
        /// other target, units sharing an Id are collapsed to the first one the provider yields.
        /// Empty-source units are dropped in both cases.
        /// </summary>
        public IEnumerable<ITranslationTextUnit> ProcessItems(TranslationTarget target, ITranslationItemsProvider translationItemsProvider, IEnumerable<ILanguage> languages = null)
        {
            // The languages are copied to a list once, so the predicate gets an IList; null stays
            // null.
            var targetLanguages = languages?.ToList();
            switch (target)
            {
                case TranslationTarget.Translation:
                case TranslationTarget.Ai:
                    return
                        from unit in translationItemsProvider.GetTranslationTextItemsForTarget(target)
                        where ShouldOutputTranslationUnitForLanguages(unit, targetLanguages)
                        select unit;
                default:
                    return
                        from unit in
                            from unit in translationItemsProvider.GetTranslationTextItemsForTarget(target)
                            group unit by unit.Id into @group
                            select @group.First()
                        where ShouldOutputTranslationUnitForLanguages(unit, targetLanguages)
                        select unit;
            }
        }

        /// <summary>
        /// Exposes the same per-unit text filter that ProcessItems uses, so single units can be
        /// checked outside a query.
        /// </summary>
        public bool ShouldProcessItem(ITranslationTextUnit unit, IList<ILanguage> languages)
        {
            return ShouldOutputTranslationUnitForLanguages(unit, languages);
        }

        /// <summary>
        /// Uses the stricter review rule: units without a path or with whitespace-only source are
        /// skipped.
        /// </summary>
        public IEnumerable<ITranslationTextUnit> ReviewItemsForLanguage(ILanguage language, ITranslationItemsProvider translationItemsProvider)
        {
            return from unit in translationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget.Review, language)
                   where ShouldReviewTranslationUnit(unit)
                   select unit;
        }

        /// <summary>
        /// Only the Ai target yields media; every other target returns an empty array without
        /// querying the provider.
        /// </summary>
        public IEnumerable<ITranslationMediaUnit> ProcessMedia(TranslationTarget target, ITranslationMediaItemsProvider translationItemsProvider, IEnumerable<ILanguage> languages = null)
        {
            var targetLanguages = languages?.ToList();
            switch (target)
            {
                case TranslationTarget.Ai:
                    return
                            from unit in translationItemsProvider.GetTranslationMediaItemsForTarget(target)
                            where ShouldOutputTranslationMediaUnitForLanguages(unit, targetLanguages)
                            select unit;
                default:
                    return Array.Empty<ITranslationMediaUnit>();
            }
        }

        #region Internal Methods

        /// <summary>
        /// The base rule ignores the languages and keeps any unit whose source text is non-empty,
        /// so "  " passes here but fails the review rule below.
        /// </summary>
        protected virtual bool ShouldOutputTranslationUnitForLanguages(ITranslationTextUnit unit, IList<ILanguage> languages)
        {
            return !string.IsNullOrEmpty(unit.SourceText);
        }
        /// <summary>
        /// A unit whose IsTranslatable is null counts as translatable.
        /// </summary>
        protected virtual bool ShouldOutputTranslationMediaUnitForLanguages(ITranslationMediaUnit unit, IList<ILanguage> languages)
        {
            return unit.IsTranslatable ?? true;
        }

        protected static bool ShouldReviewTranslationUnit(ITranslationTextUnit unit)
        {
            if (unit.Path == null)
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(unit.SourceText))
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Units that do not implement ITranslationUnitWithNotificationProvider are skipped. The
        /// rest are grouped by their notification owner, so each owner receives a single call with
        /// all of its units.
        /// </summary>
        public static void NotifyBeforeApplyingTranslations(IEnumerable<ITranslationUnit> translationUnits)
        {
            foreach (var group in from unit in translationUnits.OfType<ITranslationUnitWithNotificationProvider>() group unit by unit.TranslationUnitWithNotifications)
            {
                group.Key.BeforeApplyingTranslations(group.OfType<ITranslationUnit>());
            }
        }

        /// <summary>
        /// Mirrors the before-apply notification with the same grouping, so it is meant to follow
        /// the apply step.
        /// </summary>
        public static void NotifyAfterApplyingTranslations(IEnumerable<ITranslationUnit> translationUnits)
        {
            foreach (var group in from unit in translationUnits.OfType<ITranslationUnitWithNotificationProvider>() group unit by unit.TranslationUnitWithNotifications)
            {
                group.Key.AfterApplyingTranslations(group.OfType<ITranslationUnit>());
            }
        }

    }
}
