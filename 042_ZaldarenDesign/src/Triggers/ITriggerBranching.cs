/*
 * Answers whether branching of a given TriggerBranchingType is present.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers;

public interface ITriggerBranching
{
    bool HasBranching(TriggerBranchingType triggerBranchingType);
}
