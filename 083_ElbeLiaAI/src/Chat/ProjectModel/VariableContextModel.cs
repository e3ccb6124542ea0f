using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    /// <summary>
    /// A project variable as triggers and conditions refer to it.
    /// </summary>
    internal sealed class VariableContextModel
    {
        [Description("Variable id for adjustVar targetId, adjustVariableData.valueVariableId, OnVariableValueChange variableChangeId and trigger conditions.")]
        public required string Id { get; init; }

        [Description("Variable name.")]
        public required string Name { get; init; }

        [Description("Name shown to the user.")]
        public string? DisplayName { get; init; }

        [Description("Data type of the variable (Boolean, Number, Text).")]
        public string? DataType { get; init; }

        [Description("Whether an adjustVar trigger can change the variable.")]
        public bool CanAdjust { get; init; }
    }
}
