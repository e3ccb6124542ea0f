/*
 * Builds the visible block sequence for one trigger condition and edits that condition in the
 * trigger's legacy list. The condition's text is parsed into (BlockType, text) pairs, and each
 * pair is mapped to a plain text block or an editable block. The block chosen depends on the
 * pair's type, the condition's data type and, for right-hand operands, the referenced variable's
 * data type. When and/or display is on and the condition is And or Or, a comparison block and a
 * space are put in front. Blocks is a deferred LINQ query, so every enumeration calls CreateBlock
 * again and yields new block instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Autofac;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class ConditionLine : IConditionLineItem
{
    private readonly ITrigger trigger;

    public int IndentationLevel { get; }

    public IEnumerable<IBlock> Blocks { get; }

    public IConditionItem Condition { get; }

    public ConditionLine(ITriggerParser triggerParser, ITrigger trigger, IConditionItem condition, int indentationLevel, bool useAndOr)
    {
        this.trigger = trigger;
        Condition = condition;
        IndentationLevel = indentationLevel;

        // Both flags stay false when useAndOr is off or AndOr is neither value, so no comparison
        // block is prepended.
        var useAnd = useAndOr && condition.AndOr == TriggerANDOR.And;
        var useOr = useAndOr && condition.AndOr == TriggerANDOR.Or;

        // The text is requested with the inverse of useAndOr before parsing.
        Blocks = CreateBlocks(triggerParser.Parse(TriggerTextProvider.GetFromCondition(condition, !useAndOr)), useAnd, useOr);
    }

    public void RemoveCondition()
    {
        trigger.LegacyTrigger.Conditions.Remove(Condition.LegacyConditionItem);
        
        // Removing the last condition also removes the trigger's else branch, so an else never
        // remains without conditions.
        if (!trigger.LegacyTrigger.Conditions.Any())
            trigger.Data.RemoveElseTrigger();
    }

    public void Duplicate()
    {
        // Clone returns object, hence the cast; the copy is added as a separate condition item.
        trigger.LegacyTrigger.Conditions.Add((ITriggerConditionItem) Condition.LegacyConditionItem.Clone());
    }

    private IEnumerable<IBlock> CreateBlocks(IEnumerable<Tuple<BlockType, string>> parsedBlocks, bool useAnd, bool useOr)
    {
        var result = parsedBlocks.Select(CreateBlock);

        // Both flags give the same prefix, a ConditionalComparisonBlock followed by a single
        // space, ahead of the parsed blocks.
        if (useAnd)
            return new IBlock[] {new ConditionalComparisonBlock(trigger, Condition), new Blocks.TextBlock(" ", FontStyle.Normal)}.Concat(result);

        if (useOr)
            return new IBlock[] {new ConditionalComparisonBlock(trigger, Condition), new Blocks.TextBlock(" ", FontStyle.Normal)}.Concat(result);

        return result;
    }

    private IBlock CreateBlock(Tuple<BlockType, string> parsedBlock)
    {
        switch (parsedBlock.Item1)
        {
            case BlockType.ConditionType:
                // A condition-type part whose text is "if" (case-insensitive, current culture)
                // stays plain text instead of becoming an editable type block.
                if (IsIfCondition(parsedBlock))
                    return new Blocks.TextBlock(parsedBlock.Item2, FontStyle.Normal);

                return new ConditionTypeBlock(trigger, Condition, parsedBlock.Item2);
            case BlockType.LeftOperand:

                // Shape state, the two variable kinds and window type each get their own
                // left-operand block; any other data type throws ArgumentOutOfRangeException.
                switch (Condition.TriggerConditionDataType)
                {
                    case TriggerConditionDataType.ShapeState:
                        return new LeftOperandShapeStateBlock(trigger, Condition);
                    case TriggerConditionDataType.VariableValue:
                    case TriggerConditionDataType.VariableVariable:
                        return new LeftOperandVariableBlock(trigger, Condition);
                    case TriggerConditionDataType.WindowType:
                        return new LeftOperandWindowTypeBlock(trigger, Condition, parsedBlock.Item2);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                
            case BlockType.ComparisonType:
                return new ComparisonTypeBlock(trigger, parsedBlock.Item2, conditionItem: Condition);
            case BlockType.Condition:
                return new ConditionalOperatorBlock(trigger, Condition,  parsedBlock.Item2);
            case BlockType.RightOperand:
                return CreateRightHandBlock();
            // A lower bound is built like an ordinary right operand; only the upper bound passes
            // true, and that flag reaches only the numeric block.
            case BlockType.LowerBound:
                return CreateRightHandBlock();
            case BlockType.UpperBound:
                return CreateRightHandBlock(true);
            case BlockType.Normal:
                return new Blocks.TextBlock(parsedBlock.Item2, FontStyle.Normal);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private static bool IsIfCondition(Tuple<BlockType, string> block)
    {
        // Null text yields false rather than throwing.
        return block.Item2?.Equals("if", StringComparison.CurrentCultureIgnoreCase) ?? false;
    }

    private IBlock CreateRightHandBlock(bool isUpperBound = false)
    {
        switch (Condition.TriggerConditionDataType)
        {
            case TriggerConditionDataType.ShapeState:
            case TriggerConditionDataType.VariableVariable:
                return new RightOperandComboBlock(trigger, Condition);
            case TriggerConditionDataType.VariableValue:

                // Regular variables are searched first, then special variables, both by the
                // condition's variable guid.
                var variable = trigger.GetVariable(Condition.VariableGuid) ?? trigger.GetSpecialVariable(Condition.VariableGuid);

                // An unknown variable shows an unassigned placeholder instead of an editor.
                if (variable == null)
                    return new UnassignedTextBlock(FontStyle.Normal);

                // String variables get a text editor and Number variables a numeric one; any other
                // variable type throws.
                switch (variable.VariableDataType)
                {
                    case VariableDataType.String:
                        return new RightOperandTextBlock(trigger, Condition);

                    case VariableDataType.Number:
                        return new RightOperandNumericBlock(trigger, Condition, isUpperBound);

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
