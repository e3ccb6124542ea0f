/*
 * View model for one trigger in a list that builds its display lines once, in the constructor,
 * from the supplied line source and exposes the trigger's selection and enabled state. Focus makes
 * this trigger current in the shared selection and then asks the synchronizer to select the
 * matching shape. Edit runs Focus first, so the wizard it launches acts on this trigger.
 * IsSelected, Enabled and Trigger read live values on each access instead of caching them.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.TriggerItems
{
    internal sealed class TriggerItem : ITriggerItem, ILines
    {
        private readonly ITriggerLines triggerLines;
        private readonly ISelection selection;
        private readonly ITriggerWizardLauncher wizardLauncher;
        private readonly ISelectionSynchronizer selectionSynchronizer;
        private readonly Grouping grouping;
        private readonly List<ILineItem> lines = new List<ILineItem>();

        public TriggerItem(ITriggerLines triggerLines, Grouping grouping, bool canMoveUp, bool canMoveDown, ISelection selection, ITriggerWizardLauncher wizardLauncher, ISelectionSynchronizer selectionSynchronizer)
        {
            this.triggerLines = triggerLines;
            this.selection = selection;
            this.wizardLauncher = wizardLauncher;
            this.selectionSynchronizer = selectionSynchronizer;
            this.grouping = grouping;

            CanMoveUp = canMoveUp;
            CanMoveDown = canMoveDown;

            CreateLines();
        }

        public bool CanMoveUp { get; }

        public bool CanMoveDown { get; }

        public IReadOnlyList<ILineItem> Lines => lines;
        
        /// <summary>
        /// Compared on every read, so it follows later changes to the shared selection made
        /// elsewhere.
        /// </summary>
        public bool IsSelected => Trigger.Equals(selection.CurrentTrigger);

        public bool Enabled => Trigger.Enabled;

        public ITrigger Trigger => triggerLines.Trigger;

        public void Focus()
        {
            selection.CurrentTrigger = Trigger;
            selectionSynchronizer.SelectShapeForTrigger(Trigger);
        }

        /// <summary>
        /// Order matters: the selection must point at this trigger before the edit wizard is
        /// launched.
        /// </summary>
        public void Edit()
        {
            Focus();
            wizardLauncher.LaunchEdit();
        }

        public void ToggleEnabled()
        {
            Trigger.Enabled = !Trigger.Enabled;
        }

        /// <summary>
        /// Builds the lines in a fixed order: condition lines, then either the action lines
        /// (TargetObjectAction grouping) or the event lines (any other grouping), all created with
        /// 1, then option lines created with 2.
        /// </summary>
        private void CreateLines()
        {
            lines.Clear();

            IReadOnlyList<IConditionLineItem> conditions = triggerLines.CreateConditions(1);
            IReadOnlyList<ILineItem> firstLines = grouping == Grouping.TargetObjectAction
                ? triggerLines.CreateFullAction(1)
                : triggerLines.CreateFullEvent(1);

            // With no conditions the list starts directly with the action or event lines.
            if (conditions.Any())
            {
                // Copies the conditions into the lines
                foreach (IConditionLineItem conditionLine in conditions)
                {
                    lines.Add(conditionLine);
                }

                lines.AddRange(firstLines);
            }
            else
            {
                lines.AddRange(firstLines);
            }

            lines.AddRange(triggerLines.CreateOptions(2));
        }

        /// <summary>
        /// Takes only the per-item arguments; selection, wizard launcher and synchronizer are not
        /// part of it.
        /// </summary>
        public delegate ITriggerItem Factory(ITriggerLines triggerLines, Grouping grouping, bool canMoveUp,
            bool canMoveDown);
    }
}
