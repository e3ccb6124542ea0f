/*
 * Lays out and keys triggers whose event involves a list of shape guids supplied by each subclass.
 * Two or more shapes become a one-per-line list joined with a localized " or". The group key is
 * built once and cached. The subclass's unit factory feeds every shape block, both in the event
 * text and in the wizard.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Zaldaren.Configuration;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Triggers.Internal.ViewModel.Lines;
using Zaldaren.Triggers.Internal.ViewModel.TriggerUnits;

namespace Zaldaren.Triggers.Internal.ViewModel {
    internal abstract class MultipleShapeTriggerLinesBase : TriggerLines {
        /// <summary>
        /// Filled on the first read of TriggerGroupKey and reused afterwards.
        /// </summary>
        private ITriggerGroupKey groupKey;

        protected MultipleShapeTriggerLinesBase(ITriggerParser triggerParser, ITrigger trigger, Grouping grouping, IResolver resolver, ITriggerModificationBehavior modificationBehavior)
            : base(triggerParser, trigger, grouping, resolver, modificationBehavior) { }

        protected abstract IEnumerable<Guid> ShapeGuids { get; set; }

        public override ITriggerGroupKey TriggerGroupKey {
            get {
                // Under event grouping the key combines the single source object's guid with the
                // shape guids. Single throws unless there is exactly one source object.
                if (groupKey == null) {
                    this.groupKey = Grouping != Grouping.Event
                                        ? base.TriggerGroupKey
                                        : new MultipleShapeGroupKey(TriggerDescription.SourceObjects.Single().Guid, ShapeGuids);
                }

                return groupKey;
            }
        }

        private int ShapeCount {
            get { return ShapeGuids.Count(); }
        }

        protected abstract ITriggerUnit<IEnumerable<Guid>> CreateUnit();

        public override IReadOnlyList<ILineItem> CreateFullEvent(int indentationLevel) {
            // Zero or one shape keeps the base single-line layout.
            if (ShapeCount <= 1) { return base.CreateFullEvent(indentationLevel); }

            var lines = new List<IList<IBlock>>();
            var items = GetParsedBlocks(TriggerTextProvider.GetFromEvent(Trigger, Grouping).Full).ToList();
            var objectLine = items.TakeWhile(block => block.Item1 != BlockType.Shape).ToList();

            lines.Add(objectLine.Select(block => CreateBlocks(block).Single()).ToList());
            // One line per shape is appended after the object line, so lines ends with the shape
            // lines here.
            lines.AddRange(CreateCommaSeparatedList(CreateBlocks(items.Single(block => block.Item1 == BlockType.Shape))));

            // lines[Count - 2] is the next-to-last shape line, and its last block is removed. With
            // 3 shapes under en-US culture that block is kept. With 2 shapes, or 3+ in any other
            // culture, it is dropped before " or" is appended.
            if ((ShapeCount == 2) || (ShapeCount > 2 && !CultureInfo.CurrentCulture.Equals(SupportedCultures.EnglishUs))) {
                lines[lines.Count - 2].RemoveAt(lines[lines.Count - 2].Count - 1);
            }

            if (ShapeCount >= 2) {
                lines[lines.Count - 2].Add(new TextBlock(Design.Properties.Resources.SpaceOr));
            }

            // The blocks after the Shape block form the closing line. It may be empty.
            lines.Add(items.Skip(objectLine.Count + 1).Select(block => CreateBlocks(block).Single()).ToList());

            // Empty lines are dropped, then the first remaining line keeps the base indentation
            // and every later line is indented one level. Without an object line, the first shape
            // line takes the base level.
            return lines.Where(line => line.Count > 0)
                        .Select((blocks, index) => new LineItem(indentationLevel + (index > 0 ? 1 : 0), blocks))
                        .ToList();
        }

        protected override IEnumerable<IBlock> CreateSource(string text) {
            return new[] {
                new SourceMouseEventBlock(Trigger, TriggerDescription.SourceObjects.Single(), Grouping, ResolveUnit<SourceObjectGuidUnitFactory, Guid>())
            };
        }

        protected sealed override IEnumerable<IBlock> CreateShape() {
            // With no shapes, one block with Guid.Empty is returned, so the shape slot still shows
            // a block.
            if (ShapeGuids.Any()) {
                return ShapeGuids.Select(guid => new SourceObjectStateShapeBlock(Trigger, guid, CreateUnit()));
            }

            return new[] { new SourceObjectStateShapeBlock(Trigger, Guid.Empty, CreateUnit()) };
        }

        protected override IEnumerable<IBlock> CreateWizardMultipleSource() {
            // The wizard gets an unassigned block plus one block per shape guid, each resolved
            // through Trigger.FindShape.
            return CreateWizardMultipleSource(new UnassignedWizardMultipleShapeBlock(Trigger, CreateUnit()), ShapeGuids.Select(guid => Trigger.FindShape(guid)).Select(shape => new WizardMultipleShapeBlock(Trigger, CreateUnit(), shape)));
        }
    }
}
