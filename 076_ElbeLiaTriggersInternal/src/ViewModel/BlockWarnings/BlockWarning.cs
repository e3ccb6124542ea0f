/*
 * Decides whether a trigger's blocks should be flagged as a warning and supplies the decorators
 * that paint a flagged block. A chain of detectors is asked in order and the first real warning
 * wins. The fullscreen detector flags adjust-variable triggers that set the built-in
 * Player.FullScreenMode variable from an event outside its allowed list. A flagged block can be
 * wrapped in the general decorator, which only recolours its text, or in the specific one, which
 * wraps the general one and adds warning back and border colours with a dashed border.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace ElbeLia.Triggers.Internal.ViewModel.BlockWarnings
{
    internal sealed class BlockWarning
    {
        /// <summary>
        /// Each read builds a new instance, so a caller that changes Message or Severity on the
        /// returned object does not affect any other block.
        /// </summary>
        public static BlockWarning ProblemFreeBlock => new()
        {
            Severity = WarningSeverity.None,
            Message = string.Empty
        };

        public string Message { get; set; }
        public WarningSeverity Severity { get; set; }
    }

    internal sealed class ChainedBlockWarningDetector : IBlockWarningDetector
    {
        private readonly List<IBlockWarningDetector> detectors;

        public ChainedBlockWarningDetector(IEnumerable<IBlockWarningDetector> detectors)
        {
            // The sequence is copied once, so the order fixed here is the order of evaluation and
            // later changes to the source sequence are not seen.
            this.detectors = detectors.ToList();
        }

        /// <summary>
        /// Select is lazy, so detectors run one at a time in list order, and those after the first
        /// one returning a non-null warning with a severity other than None are never asked. A null
        /// from a detector counts as no problem; if every detector gives null or None, the result
        /// is ProblemFreeBlock.
        /// </summary>
        public BlockWarning GetBlockWarning(BlockType blockType, ITrigger trigger)
        {
            return detectors.Select(d => d.GetBlockWarning(blockType, trigger))
                            .FirstOrDefault(bw => bw != null && bw.Severity != WarningSeverity.None) ?? BlockWarning.ProblemFreeBlock;
        }
    }

    internal sealed class FullscreenVariableBlockWarningDetector : IBlockWarningDetector
    {
        public BlockWarning GetBlockWarning(BlockType blockType, ITrigger trigger)
        {
            // Only adjust-variable actions are checked; every other action is treated as
            // problem-free.
            if (trigger.Action != Zaldaren.Design.Triggers.Action.adjustVar)
            {
                return BlockWarning.ProblemFreeBlock;
            }

            IVariableWrapper variable = trigger.GetVariable(trigger.VariableGuid);

            // The variable must resolve, be built in and have exactly this name; a user variable
            // with the same name is not flagged.
            if (variable == null || !variable.IsBuiltIn() || variable.Name != "Player.FullScreenMode")
            {
                return BlockWarning.ProblemFreeBlock;
            }

            ReadOnlySpan<string> okEvents =
            [
                "OnClick",
                "OnDoubleClick",
                "OnRightClick",
                "OnClicksOutSide",
                "OnSliderMoves",
                "OnDialTurns",
                "OnKeyPress",
                "OnHover",
                "OnDrop"
            ];

            var inCorrectTrigger = trigger.TriggerEvent.Id;
            // The event id must match an entry exactly, including case, for the trigger to pass
            // without a warning.
            if (okEvents.Contains(inCorrectTrigger))
            {
                return BlockWarning.ProblemFreeBlock;
            }

            // Only the event block carries the explanatory message. The other listed block types
            // get a Warning with an empty message, so they are highlighted without text, and any
            // other block type stays unflagged.
            return blockType switch
            {
                BlockType.Event => new BlockWarning
                {
                    Message = Resources.InvalidFullscreenVariableEvent,
                    Severity = WarningSeverity.Warning
                },
                BlockType.Animation or
                    BlockType.Source or
                    BlockType.State or
                    BlockType.Target or
                    BlockType.Time or
                    BlockType.TimeType or
                    BlockType.WizardMultipleSource => new BlockWarning
                    {
                        Message = string.Empty,
                        Severity = WarningSeverity.Warning
                    },
                _ => BlockWarning.ProblemFreeBlock
            };
        }
    }

    internal sealed class GeneralWarningBlock : Blocks.EditableBlockDecorator
    {
        public override System.Drawing.Color Color => TriggersListStyles.WarningForegroundColor;

        public override System.Drawing.Color ColorSelected => TriggersListStyles.WarningBackgroundColor;

        public GeneralWarningBlock(INumericEditorBlock decoratedValueBlock) : base(decoratedValueBlock)
        {
        }

        public GeneralWarningBlock(IComboBoxBlock decoratedComboBoxBlock) : base(decoratedComboBoxBlock)
        {
        }
    }

    internal sealed class SpecificWarningBlock<T> : Blocks.EditableBlockDecorator
    {
        public override System.Drawing.Color BackColor => TriggersListStyles.WarningBackgroundColor;

        public override System.Drawing.Color BorderColor => TriggersListStyles.WarningForegroundColor;

        public override System.Drawing.Color ColorSelected => TriggersListStyles.WarningBackgroundColor;

        public override System.Drawing.Color BackSelectedColor => TriggersListStyles.WarningForegroundColor;

        public override System.Drawing.Color BorderSelectedColor => TriggersListStyles.WarningBackgroundColor;

        public override bool BorderIsDashed => true;

        /// <summary>
        /// The block is wrapped in GeneralWarningBlock first, so the text colours come from that
        /// inner decorator while this class adds the back colour, border colour and dashed style.
        /// The cast picks the base constructor overload for the block kind.
        /// </summary>
        public SpecificWarningBlock(IComboBoxBlock decoratedComboBoxBlock) : base((IComboBoxBlock)new GeneralWarningBlock(decoratedComboBoxBlock))
        {
        }

        public SpecificWarningBlock(INumericEditorBlock decoratedValueBox) : base((INumericEditorBlock)new GeneralWarningBlock(decoratedValueBox))
        {
        }
    }
}
