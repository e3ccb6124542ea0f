using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ElbeLia.FontUsage
{
    using Resources = ElbeLia.Properties.Resources;

    /// <summary>
    /// Turns found font usages into the dialog's view models: groups them by font, scene and slide,
    /// works out each font group's values ahead of binding, and builds a slide's usage rows when it
    /// is first expanded.
    /// </summary>
    internal sealed class FontUsageViewModelBuilder
    {
        public FontUsagePreparedLoad Prepare(IFontUsageActions actions, IReadOnlyList<FontUsage> usages)
        {
            var fontGroups = FontUsageGrouper.Group(usages).Select(fontGroup => PrepareFontGroup(actions, fontGroup)).ToList();
            return new FontUsagePreparedLoad(string.Format(Resources.FontUsageFontsUsedSummaryFormat, fontGroups.Count), fontGroups);
        }

        public ObservableCollection<FontGroupViewModel> CreateFontGroupViewModels(IFontUsageActions actions, FontUsagePreparedLoad load) =>
            new ObservableCollection<FontGroupViewModel>(load.FontGroups.Select(group => CreateFontGroupViewModel(actions, group)));

        public static FontUsagePreparedFontGroup PrepareFontGroup(IFontUsageActions actions, FontUsageFontGroup fontGroup)
        {
            var (themeFonts, isMixed) = FontUsageThemeFontFamilyMixer.AnalyzeFontGroup(fontGroup);
            return new FontUsagePreparedFontGroup(fontGroup, actions.IsFontMissing(fontGroup.FontName), themeFonts, isMixed);
        }

        public static FontGroupViewModel CreateFontGroupViewModel(IFontUsageActions actions, FontUsagePreparedFontGroup preparedGroup)
        {
            var sceneGroups = preparedGroup.FontGroup.SceneGroups
                .Select(sceneGroup => new FontSceneGroupViewModel(
                    sceneGroup.SceneName,
                    sceneGroup.SlideGroups.Select(slideGroup => new FontSlideGroupViewModel(actions, slideGroup)).ToList()))
                .ToList();
            return new FontGroupViewModel(actions, preparedGroup, sceneGroups);
        }

        /// <summary>
        /// Each row starts with the replacement the user already picked for its usage, if any.
        /// </summary>
        public static void PopulateItems(IFontUsageActions actions, ObservableCollection<FontUsageItemViewModel> items, FontUsageSlideGroup slideGroup)
        {
            foreach (var usage in slideGroup.Usages)
            {
                var item = new FontUsageItemViewModel(actions, usage);
                var pending = actions.GetPendingItemReplacementFont(usage);
                if (!string.IsNullOrEmpty(pending))
                {
                    item.SelectedReplacementFont = pending;
                }

                items.Add(item);
            }
        }
    }
}
