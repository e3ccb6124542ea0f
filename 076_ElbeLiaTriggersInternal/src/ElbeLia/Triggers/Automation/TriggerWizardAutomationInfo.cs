using System.Collections.Generic;

namespace ElbeLia.Triggers.Automation
{
    /// <summary>
    /// Represents information about the currently open trigger wizard window.
    /// </summary>
    public sealed class TriggerWizardAutomationInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether the trigger wizard is open.
        /// </summary>
        public bool WizardOpen { get; set; }

        /// <summary>
        /// Gets or sets the title of the wizard.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the current editing mode.
        /// </summary>
        public string EditingModeName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a child modal owned by the wizard is currently open.
        /// </summary>
        public bool NestedModalOpen { get; set; }

        /// <summary>
        /// Gets or sets the runtime type name of the currently open nested modal, when present.
        /// </summary>
        public string? NestedModalTypeName { get; set; }

        /// <summary>
        /// Gets the lines in the wizard.
        /// </summary>
        public IReadOnlyList<string> Lines { get; set; }

        /// <summary>
        /// Gets validation messages visible in the tip.
        /// </summary>
        public IReadOnlyList<string> ValidationMessages { get; set; }
    }
}
