using System;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Automation
{
    /// <summary>
    /// Represents a partial update to the currently open trigger wizard.
    /// </summary>
    public sealed class TriggerWizardAutomationUpdate
    {
        /// <summary>
        /// The optional action to select.
        /// </summary>
        public string? ActionName { get; set; }

        /// <summary>
        /// The optional event to select or change to.
        /// </summary>
        public string? EventName { get; set; }

        /// <summary>
        /// The optional trigger type to select or change to.
        /// </summary>
        public string? TriggerName { get; set; }

        /// <summary>
        /// The optional enabled state.
        /// </summary>
        public bool? Enabled { get; set; }

        /// <summary>
        /// Determines whether to update conditions.
        /// </summary>
        public bool ReplaceConditions { get; set; }

        /// <summary>
        /// Gets or sets updated key/value pairs applied to the wizard's selected action data.
        /// </summary>
        public IReadOnlyDictionary<string, string>? Data { get; set; }

        /// <summary>
        /// Gets or sets updated key/value pairs applied to the wizard's selected condition.
        /// </summary>
        public IReadOnlyList<TriggerConditionAutomationUpdate>? Conditions { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerWizardAutomationUpdate"/> class.
        /// </summary>
        public TriggerWizardAutomationUpdate() { }
    }

    /// <summary>
    /// Represents condition data.
    /// </summary>
    public sealed class TriggerConditionAutomationUpdate
    {
        /// <summary>
        /// The condition data type name.
        /// </summary>
        public string? DataTypeName { get; set; }

        /// <summary>
        /// The condition operator name.
        /// </summary>
        public string? OperatorName { get; set; }

        /// <summary>
        /// The shape state operator name.
        /// </summary>
        public string? ShapeStateOperatorName { get; set; }

        /// <summary>
        /// The and/or condition operator name.
        /// </summary>
        public string? AndOrName { get; set; }

        /// <summary>
        /// The shape guid.
        /// </summary>
        public Guid ShapeGuid { get; set; }

        /// <summary>
        /// The variable guid.
        /// </summary>
        public Guid VariableGuid { get; set; }

        /// <summary>
        /// The variable two guid.
        /// </summary>
        public Guid Variable2Guid { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string? Value1 { get; set; }

        /// <summary>
        /// Gets or sets the second value.
        /// </summary>
        public string? Value2 { get; set; }

        /// <summary>
        /// Gets or sets the bool value.
        /// </summary>
        public string? BoolValue { get; set; }

        /// <summary>
        /// The shape state.
        /// </summary>
        public string? ShapeStateName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerConditionAutomationUpdate"/> class.
        /// </summary>
        public TriggerConditionAutomationUpdate() { }
    }
}
