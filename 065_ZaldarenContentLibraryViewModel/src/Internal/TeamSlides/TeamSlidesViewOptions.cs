/*
 * View options for team slides that depend on the display-mode combo box. Multi-select is on only
 * in Slide mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    internal sealed class TeamSlidesViewOptions : ISortingViewOptions
    {
        private readonly ITeamSlidesManifest teamSlidesManifest;
        private readonly IDisplayModeComboBox displayModeComboBox;
        private readonly Dictionary<DisplayMode, Func<ITeamTemplate, bool>> templateFilters;

        public bool MultiSelect => displayModeComboBox.Selected == DisplayMode.Slide;
        /// <summary>
        /// True when no manifest template passes the filter for the selected mode. The filter map
        /// needs an entry for every mode, or the indexer throws KeyNotFoundException.
        /// </summary>
        public bool AllowNoSelection => !teamSlidesManifest.Templates.Any(templateFilters[displayModeComboBox.Selected]);
        public IEnumerable<Sorting> AvailableSortings => new[] { Sorting.PublishDate, Sorting.Alphabetical, Sorting.RecentlyUsed };
        public Sorting DefaultSorting => Sorting.PublishDate;
        public Sorting FallbackSorting => Sorting.PublishDate;

        public TeamSlidesViewOptions(ITeamSlidesManifest teamSlidesManifest, IDisplayModeComboBox displayModeComboBox, Dictionary<DisplayMode, Func<ITeamTemplate, bool>> templateFilters)
        {
            this.teamSlidesManifest = teamSlidesManifest;
            this.displayModeComboBox = displayModeComboBox;
            this.templateFilters = templateFilters;
        }

    }
}
