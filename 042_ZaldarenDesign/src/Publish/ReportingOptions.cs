using System.Collections.Generic;


namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// How the reporting and tracking dialog opens: the tabs it offers (all, where none are named)
    /// and the tab it opens on.
    /// </summary>
    public sealed class ReportingOptions
    {
        public enum Tab
        {
            Lms,
            Lrs,
            Tracking,
            Simple,
            Advanced,
            Completions,
            Bookmarking,
            ExActivity,
            ExTrackingOptions
        }

        private readonly HashSet<Tab> tabs;

        public ReportingOptions() : this(false)
        {
        }

        public ReportingOptions(bool isStorylineOnly, Tab initialActiveTab = Tab.Lms)
        {
            IsStorylineOnly = isStorylineOnly;
            ActiveTab = initialActiveTab;
        }

        public ReportingOptions(IEnumerable<Tab> tabs, Tab activeTab)
        {
            this.tabs = new HashSet<Tab>(tabs);
            ActiveTab = activeTab;
        }

        /// <summary>True where the dialog serves the authoring program's own targets only.</summary>
        public bool IsStorylineOnly { get; }

        public Tab ActiveTab { get; set; }

        public bool HasTab(Tab tab) => tabs == null || tabs.Contains(tab);

    }
}
