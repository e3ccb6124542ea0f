/*
 * Enumerations classifying a variable usage entry and its navigation target kind.
 */
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal enum VariableUsageEntryKind {
    Trigger,

    Shape,

    Other
}

internal enum VariableUsageNavigationTargetKind {
    None,

    Shape,

    Trigger
}
