/*
 * Group key for the accessibility issue list, identified only by issue code and pass state, so two
 * keys with the same code and pass state are equal whichever list view model they point to.
 * Expansion, suppression and column widths are not stored here but read from the owning list view
 * model on each access. Sorting puts failed groups before passed ones and failed groups by
 * descending severity. Computed properties raise no change events of their own, so the owner must
 * call the two notify methods when suppression or issue contents change.
 */
using System;
using System.Linq;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.ErrorList.ViewModel
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public sealed class AccessibilityIssueGroupKey : NotifyPropertyChangedSource, IComparable
    {
        private bool groupSelected;
        private readonly AccessibilityIssueListViewModel listViewModel;

        public IssueCode Code { get; }
        public bool Passed { get; }
        public string ConformanceLevelName => CommonUtils.GetLocalizedDescription(Code.ConformanceLevel());

        public bool Expanded
        {
            get => listViewModel.IsExpanded(Code);
            set => listViewModel.SetExpanded(Code, value);
        }

        public bool CanExpand => listViewModel.CanExpand(Code);
        public bool AllIssuesSuppressed => listViewModel.AllIssuesSuppressed(Code);

        public System.Windows.GridLength StatusTextWidth => listViewModel.StatusTextWidth;
        public double StatusLevelGridWidth => listViewModel.StatusLevelGridWidth;

        public string ItemCountDescription
        {
            get
            {
                // Only failed issues are counted, so suppressed ones are included and passed ones
                // are not.
                var issues = listViewModel.GetIssuesForCode(Code).Where(issue => !issue.Passed).ToList();
                var instanceCount = issues.Count;
                // One issue uses the singular caption; three format the plural caption with 3.
                var instanceCaption = instanceCount == 1 ? Resources.AccessibilityCheckerOneInstance : string.Format(Resources.AccessibilityCheckerInstances, instanceCount);
                var suppressedCount = issues.Count(issue => issue.Suppress);
                // Zero suppressed adds nothing, one appends " | " plus the singular text, two or
                // more append " | " plus the plural text formatted with the count.
                var suppressionCaption = suppressedCount < 1
                    ? string.Empty
                    : " | " + (suppressedCount > 1
                        ? string.Format(Resources.AccessibilityCheckerHiddenPlural, suppressedCount)
                        : Resources.AccessibilityCheckerHiddenSingular);
                return instanceCaption + suppressionCaption;
            }
        }

        public bool GroupSelected
        {
            get => groupSelected;
            set
            {
                // Returning early on an unchanged value keeps bound views from getting change
                // events that carry no change.
                if (groupSelected == value) return;
                groupSelected = value;
                OnPropertyChanged(nameof(GroupSelected));
            }
        }

        public AccessibilityIssueGroupKey(IssueCode issueCode, bool passed, AccessibilityIssueListViewModel listViewModel)
        {
            Code = issueCode;
            Passed = passed;
            this.listViewModel = listViewModel;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, this)) return true;
            var other = obj as AccessibilityIssueGroupKey;
            return other != null && other.Code == Code && other.Passed == Passed;
        }

        /// <summary>
        /// Multiplying by the prime 397 before the XOR keeps keys with the same code but different
        /// pass state from hashing alike.
        /// </summary>
        public override int GetHashCode() => (Code.GetHashCode() * 397) ^ Passed.GetHashCode();

        public int CompareTo(object obj)
        {
            // Anything that is not a group key compares as equal.
            if (!(obj is AccessibilityIssueGroupKey other)) return 0;
            // Failed before passed: passed versus failed gives 1, failed versus passed gives -1,
            // and two passed groups give 0 without looking at severity.
            if (Passed)
            {
                if (other.Passed) return 0;
                if (!other.Passed) return 1;
            }
            else if (other.Passed)
            {
                return -1;
            }

            // Negating reverses the natural order, so a failed group with higher severity sorts
            // ahead of one with lower severity.
            return -Code.Severity().CompareTo(other.Code.Severity());
        }

        internal void NotifySuppressedCountChanged()
        {
            // Suppression changes can alter whether the group expands, its expanded state, whether
            // every issue is hidden and the hidden-count caption, so all four are refreshed.
            NotifyPropertyChanged(nameof(CanExpand));
            NotifyPropertyChanged(nameof(Expanded));
            NotifyPropertyChanged(nameof(AllIssuesSuppressed));
            NotifyPropertyChanged(nameof(ItemCountDescription));
        }

        internal void NotifyIssuesUpdated() => NotifyPropertyChanged(nameof(ItemCountDescription));
    }
}
