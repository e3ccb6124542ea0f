/*
 * Turns one trigger condition into a line of display blocks. The condition's text comes from
 * TriggerTextProvider, triggerParser splits it into typed segments, and CreateBlock maps each
 * segment to a block class. The condition's data type, and for variables the variable's data type,
 * decides which class is used. When AND/OR joining is on, the line starts with a comparison block
 * and a space. RemoveCondition takes the condition out of the trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Triggers;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class ConditionLine : IConditionLineItem
    {
        private readonly ITrigger trigger;
        private readonly IConditionItem condition;
        private readonly Grouping grouping;



        public float IndentationLevel { get; }

        public IEnumerable<IBlock> Blocks { get; }


        public ConditionLine(ITriggerParser triggerParser, ITrigger trigger, IConditionItem condition, Grouping grouping, int indentationLevel, bool useAndOr)
        {
            this.trigger = trigger;
            this.condition = condition;
            this.grouping = grouping;
            this.IndentationLevel = indentationLevel;

            // Both flags stay false unless useAndOr is set, so only conditions joined to an
            // earlier one get the AND/OR prefix.
            bool useAnd = useAndOr && condition.AndOr == TriggerANDOR.AND;
            bool useOr = useAndOr && condition.AndOr == TriggerANDOR.OR;

            // The text provider gets the inverse of useAndOr.
            Blocks = CreateBlocks(triggerParser.Parse(TriggerTextProvider.GetFromCondition(condition, !useAndOr)), useAnd, useOr);
        }

        public void RemoveCondition()
        {
            // Removes the underlying item from the trigger's condition list. The blocks already
            // built for this line are left as they are.
            trigger.LegacyTrigger.Conditions.Remove(condition.LegacyConditionItem);
        }

        private IEnumerable<IBlock> CreateBlocks(IEnumerable<Tuple<BlockType, string>> parsedBlocks, bool useAnd, bool useOr)
        {
            // Select is lazy, so CreateBlock runs again, and makes new block objects, each time
            // Blocks is enumerated.
            var blocks = parsedBlocks.Select(CreateBlock);

            // The AND and OR branches build the same prefix. The comparison block gets the
            // condition, so it can show which of the two applies.
            if (useAnd)
                return new IBlock[] { new ConditionalComparisonBlock(trigger, condition), new TextBlock(" ", FontStyle.Normal) }.Concat(blocks);

            if (useOr)
                return new IBlock[] { new ConditionalComparisonBlock(trigger, condition), new TextBlock(" ", FontStyle.Normal) }.Concat(blocks);

            return blocks;
        }

        private IBlock CreateBlock(Tuple<BlockType, string> parsedBlock)
        {
            switch (parsedBlock.Item1)
            {
                case BlockType.Normal:
                    return new TextBlock(parsedBlock.Item2, FontStyle.Normal);
                case BlockType.LeftOperand:
                    // The left operand depends on the data type. Dial shares the variable block
                    // with Variable. Any other type throws.
                    switch (condition.TriggerConditionDataType)
                    {
                        case TriggerConditionDataType.ShapeState:
                            return new LeftOperandShapeStateBlock(trigger, condition, grouping);
                        case TriggerConditionDataType.Variable:
                        case TriggerConditionDataType.Dial:
                            return new LeftOperandVariableBlock(trigger, condition, grouping);
                        case TriggerConditionDataType.WindowType:
                            return new LeftOperandWindowTypeBlock(trigger, condition, grouping, parsedBlock.Item2);
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                case BlockType.ComparisonType:
                    return new ComparisonTypeBlock(trigger, parsedBlock.Item2, condition);
                case BlockType.Condition:
                    return new ConditionalOperatorBlock(trigger, condition, parsedBlock.Item2);
                case BlockType.ConditionType:
                    return new ConditionTypeBlock(trigger, condition, grouping, parsedBlock.Item2);
                case BlockType.LowerBound:
                // Lower bounds and single right operands both use the non-upper-bound form. Only
                // UpperBound passes true.
                case BlockType.RightOperand:
                    return CreateRightHandBlock(false);
                case BlockType.UpperBound:
                    return CreateRightHandBlock(true);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private IBlock CreateRightHandBlock(bool isUpperBound)
        {
            switch (condition.TriggerConditionDataType)
            {
                case TriggerConditionDataType.ShapeState:
                case TriggerConditionDataType.Dial:
                    return new RightOperandComboBlock(trigger, condition);
                case TriggerConditionDataType.Variable:
                    // Example: a Numeric variable in an UpperBound segment gives
                    // RightOperandNumericBlock with isUpperBound true. A Boolean variable gives a
                    // combo block, whatever the bound.
                    var variable = trigger.GetVariable(condition.VariableGuid);

                    // A condition whose variable GUID matches no variable shows an unassigned
                    // placeholder instead of throwing.
                    if (variable == null)
                        return new UnassignedTextBlock(FontStyle.Normal);

                    switch (variable.VariableDataType)
                    {
                        case VariableDataType.Boolean:
                            return new RightOperandComboBlock(trigger, condition);
                        case VariableDataType.String:
                            return new RightOperandTextBlock(trigger, condition);
                        case VariableDataType.Numeric:
                            return new RightOperandNumericBlock(trigger, condition, isUpperBound);
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
