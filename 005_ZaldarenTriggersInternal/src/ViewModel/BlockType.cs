/*
 * Lists the kinds of block in a trigger line, from Normal and Action through operands, bounds,
 * targets and time to WizardMultipleSource. No explicit values are set, so each member's number
 * follows its declared position.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal enum BlockType
    {
        Normal,
        Action,
        AdjustVariableAction,
        Animation,
        AssignmentOperator,
        AssignmentType,
        AssignmentValue,
        CompleteCourseStatus,
        ComparisonType,
        Condition,
        ConditionType,
        Event,
        Flag,
        KeypressSourceObject,
        LeftOperand,
        LowerBound,
        RightOperand,
        Shape,
        Source,
        State,
        StateInclude,
        StatesAreNot,
        Target,
        TargetPath,
        TargetState,
        Time,
        TimeType,
        UpperBound,
        WizardMultipleSource
    }
}
