/*
 * Holds the filter and search settings for an accessibility issue list. Every toggle except
 * ShowHidden starts true, so a new instance has all results, levels and categories enabled and
 * hidden items off.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.ErrorList.ViewModel
{
    internal sealed class AccessibilityIssueListViewModelState
    {
        public ErrorListScope Scope { get; set; }

        /// <summary>
        /// Defaults to false, unlike every other toggle here.
        /// </summary>
        public bool ShowHidden { get; set; }

        public bool ShowPassed { get; set; } = true;

        public bool ShowWarning { get; set; } = true;

        public bool ShowFailed { get; set; } = true;

        public bool ShowLevelA { get; set; } = true;

        public bool ShowLevelAA { get; set; } = true;

        public bool ShowLevelAAA { get; set; } = true;

        public bool ShowLevelNone { get; set; } = true;

        public bool ShowAccessibilityCategory { get; set; } = true;

        public bool ShowLayoutCategory { get; set; } = true;

        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public List<string> SearchStrings { get; set; }
    }
}
