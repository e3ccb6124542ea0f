/*
 * Turns triggers whose condition names several shapes into display lines, spreading the shapes
 * across their own lines when there are two or more. Subclasses provide the shape Guids and the
 * trigger unit that edits them. This class builds one shape block per Guid, the wizard's shape
 * picker blocks, and a group key that is cached on first use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Properties;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using ElbeLia.Triggers.Internal.ViewModel.Lines;
using ElbeLia.Triggers.Properties;
using d = Zaldaren.Design;
using Zaldaren;
using Zaldaren.Configuration;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;
using TextBlock = ElbeLia.Triggers.Internal.ViewModel.Blocks.TextBlock;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Base class for transforming <see cref="ITrigger"/> instances with various multiple shape conditions to lines for display.
    /// </summary>
    internal abstract class MultipleShapeTriggerLinesBase : TriggerLines
    {
        private ITriggerGroupKey groupKey;

        protected abstract IEnumerable<Guid> ShapeGuids { get; set; }

        protected abstract ITriggerUnit<IEnumerable<Guid>> CreateUnit();

        public override ITriggerGroupKey TriggerGroupKey => groupKey ??
                                                            (groupKey = new MultipleShapeGroupKey(Trigger.TriggerEvent,
                                                                TriggerDescription.SourceObjects.Single().Guid,
                                                                ShapeGuids));

        protected virtual string ShapeConjunctionString => d.Properties.Resources.SpaceOr;

        private int ShapeCount => ShapeGuids.Count();

        protected MultipleShapeTriggerLinesBase(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
        {
        }

        /// <inheritdoc />
        public override IReadOnlyList<ILineItem> CreateFullEvent(int indentationLevel)
        {
            // With zero or one shape, the ordinary single-line layout from the base class is used.
            if (ShapeCount <= 1)
            {
                return base.CreateFullEvent(indentationLevel);
            }

            List<IList<IBlock>> blocksCollection = new List<IList<IBlock>>();

            List<Tuple<BlockType, string>> parsedBlocks = GetParsedBlocks(TriggerTextProvider.GetFromEvent(Trigger).Full).ToList();
            // Blocks parsed before the first Shape block make up the first line, the Shape block
            // itself expands into one or more list lines, and whatever follows it makes up the
            // last line.
            List<Tuple<BlockType, string>> leadingBlocks = parsedBlocks.TakeWhile(block => block.Item1 != BlockType.Shape).ToList();


            blocksCollection.Add(leadingBlocks.Select(block => CreateBlocks(block).Single()).ToList());

            blocksCollection.AddRange(CreateCommaSeparatedList(
                CreateBlocks(
                    parsedBlocks.Single(block =>
                        block.Item1 == BlockType.Shape))));

            // Drops the last block of the line before the final shape when there are exactly two
            // shapes, or more than two outside en-US; with three or more shapes in en-US that
            // block stays ahead of the conjunction.
            if (ShapeCount == 2 || (ShapeCount > 2 && !CultureInfo.CurrentCulture.Equals(SupportedCultures.EnglishUs)))
            {
                blocksCollection[blocksCollection.Count - 2].RemoveAt(blocksCollection[blocksCollection.Count - 2].Count - 1);
            }

            if (ShapeCount >= 2)
            {
                // This is always true here because ShapeCount is at least two; it appends the
                // conjunction, the SpaceOr resource by default, to the line before the final
                // shape.
                blocksCollection[blocksCollection.Count - 2].Add(new TextBlock(ShapeConjunctionString, FontStyle.Normal));
            }

            blocksCollection.Add(parsedBlocks.Skip(leadingBlocks.Count + 1).Select(block => CreateBlocks(block).Single()).ToList());

            // Empty lines are dropped before numbering, so the first remaining line keeps
            // indentationLevel and every later one is indented one level further.
            return blocksCollection.Where(line => line.Count > 0).Select((blocks, index) => new LineItem(indentationLevel + (index > 0 ? 1 : 0), blocks)).ToList();
        }

        /// <summary>
        /// With no shape Guids, one block with Guid.Empty is produced so the line still has a shape
        /// slot; each block gets its own unit from CreateUnit.
        /// </summary>
        protected sealed override IEnumerable<IBlock> CreateShape() =>
            ShapeGuids.Any()
                ? ShapeGuids.Select(guid =>
                    new SourceObjectStateShapeBlock(Trigger, guid, CreateUnit()))
                : new[]
                {
                    new SourceObjectStateShapeBlock(Trigger, Guid.Empty, CreateUnit()),
                };

        /// <inheritdoc />
        protected override IEnumerable<IBlock> CreateSource(ITrigger trigger, string text) =>
            new[]
            {
                new SourceMouseEventBlock(
                    trigger,
                    trigger.GetDescription().SourceObjects.Single(),
                    ResolveUnit<SourceObjectGuidUnitFactory, Guid>(),
                    false),
            };

        /// <inheritdoc />
        protected override IEnumerable<IBlock> CreateWizardMultipleSource(ITrigger trigger) => CreateWizardMultipleSource(
                new UnassignedWizardMultipleShapeBlock(trigger, CreateUnit()),
                ShapeGuids.Select(guid => Trigger.FindShape(guid)).Where(shape => shape != null).Select(shape => new WizardMultipleShapeBlock(Trigger, CreateUnit(), shape)));
    }
}
