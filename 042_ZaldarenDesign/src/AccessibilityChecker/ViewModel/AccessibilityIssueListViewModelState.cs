/*
 * Holds the filter settings for an accessibility issue list: which complexities, results,
 * conformance levels and categories to show, plus a scope, a hidden-items flag and search strings.
 */
using System.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.Globalization;
using Zaldaren.Text;
using Zaldaren.Wpf;
using ICommand = System.Windows.Input.ICommand;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel
{
    internal sealed class AccessibilityIssueListViewModelState
    {
        /// <summary>
        /// Every Show flag except ShowHidden starts true, so a new instance excludes nothing by
        /// these flags.
        /// </summary>
        public bool ShowOneClickComplexity { get; set; } = true;

        public bool ShowAiComplexity { get; set; } = true;

        public bool ShowManualComplexity { get; set; } = true;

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
        /// Starts at the enum's default value, and ShowHidden starts false.
        /// </summary>
        public AccessibilityIssueListScope Scope { get; set; }

        public bool ShowHidden { get; set; }

        /// <summary>
        /// Starts as null; readers must handle a missing list.
        /// </summary>
        public List<string> SearchStrings { get; set; }
    }
}
