/*
 * Lays out the full event text of a trigger with several sources, putting each source on its own
 * line when not grouped by event. The object part goes at the caller's indentation, the
 * comma-separated sources one level deeper and any trailing blocks two levels deeper. One source
 * or fewer falls back to the base layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Triggers.Internal.ViewModel.Lines;

namespace Zaldaren.Triggers.Internal.ViewModel {
    internal abstract class MultiSourceTriggerLines : TriggerLines {
        protected MultiSourceTriggerLines(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior)
                : base(triggerParser, trigger, grouping, resolver, modificationBehavior) { }

        /// <summary>
        /// Builds the multi-line layout only when the trigger has two or more source blocks.
        /// </summary>
        public override IReadOnlyList<ILineItem> CreateFullEvent(int indentationLevel) {
            // Event grouping always uses the base layout, whatever the number of sources.
            if (Grouping == Grouping.Event) { return base.CreateFullEvent(indentationLevel); }

            var items = GetParsedBlocks(TriggerTextProvider.GetFromEvent(Trigger, Grouping).Full).ToList();
            // Single throws unless the parsed text has exactly one Source block; CreateBlocks then
            // expands it into one block per source.
            var sourceBlocks = CreateBlocks(items.Single(block => block.Item1 == BlockType.Source)).ToList();

            if (sourceBlocks.Count <= 1) { return base.CreateFullEvent(indentationLevel); }

            // Every parsed block before the Source block forms the leading object line.
            var objectLine = items.TakeWhile(block => block.Item1 != BlockType.Source).ToList();
            var result = new List<ILineItem>();

            if (objectLine.Any()) {
                result.Add(new LineItem(indentationLevel, objectLine.Select(block => CreateBlocks(block).Single()).ToList()));
            }

            var lines = CreateCommaSeparatedList(sourceBlocks);
            result.AddRange(lines.Select(line => new LineItem(indentationLevel + 1, line)));

            // Blocks remain after the Source block only when the count exceeds the object line
            // plus that one block.
            if (items.Count > objectLine.Count + 1) {
                result.Add(new LineItem(indentationLevel + 2, items.Skip(objectLine.Count + 1).Select(block => CreateBlocks(block).Single()).ToList()));
            }

            return result;
        }
    }
}
