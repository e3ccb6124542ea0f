/*
 * Base for clickable, editable trigger blocks. It picks text, background and border colours from
 * either the assigned or the unassigned styles, and shows a hand cursor only when the trigger can
 * be edited and the block is editable. It also builds deferred Actions that wrap a change in a
 * trigger update scope and a named undo group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using Zaldaren.Undo;
using Action = System.Action;
using Model = Zaldaren.Model;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class EditableBlock : Block, IEditableBlock
    {
        protected EditableBlock(ITrigger trigger)
        {
            Trigger = trigger;
        }

        public override Cursor Cursor
        {
            get
            {
                if (!Enabled)
                {
                    return base.Cursor;
                }

                return Cursors.Hand;
            }
        }

        protected ITrigger Trigger { get; }

        public virtual IEnumerable<ILineAction> Actions { get; } = Enumerable.Empty<ILineAction>();

        public abstract EditorType EditorType { get; }

        public override Color Color => IsAssigned ? AssignedColor : TriggersListStyles.UnassignedColor;

        public override Color ColorSelected => IsAssigned ? AssignedSelectedColor : TriggersListStyles.SelectedUnassignedColor;

        public override Color BackColor => IsAssigned ? base.BackColor : TriggersListStyles.UnassignedBackColor;

        public override Color BackSelectedColor => IsAssigned ? base.BackSelectedColor : TriggersListStyles.SelectedUnassignedBackColor;

        public override Color BorderColor => IsAssigned ? base.BorderColor : TriggersListStyles.UnassignedBorderColor;

        public override Color BorderSelectedColor => IsAssigned ? base.BorderSelectedColor : TriggersListStyles.SelectedUnassignedBorderColor;

        public virtual FontStyle FontStyle => FontStyle.Link;

        public bool Enabled => Trigger.CanEdit && IsEditable;

        public virtual bool IsEditable => true;

        public abstract bool IsAssigned { get; }

        protected virtual Color AssignedColor => TriggersListStyles.ItemFontColor;

        protected virtual Color AssignedSelectedColor => TriggersListStyles.SelectedItemFontColor;

        protected Action CreateUnitChangeAction<T>(ITriggerUnit<T> unit, T value)
        {
            // The undo group is not used here; the unit's own set action is built and run inside
            // the scopes when the Action is invoked.
            return CreateTriggerChangeAction(transaction => unit.CreateSetAction(Trigger, value)());
        }

        protected Action CreateTriggerChangeAction(Action<IUndoGroup> changeAction)
        {
            // Nothing happens until the returned Action is invoked, and the services are resolved
            // from the container at that point.
            return () =>
            {
                // The update scope opens first and is disposed last, so the undo group closes
                // while the update scope is still open.
                using (ContainerFactoryBase.Container.Resolve<ITriggerOperations>().BeginUpdate())
                using (var transaction = ContainerFactoryBase.Container.Resolve<ITriggersUndoManager>().BeginUndoGrouping(Resources.ChangeTrigger))
                {
                    changeAction(transaction);
                }
            };
        }

        protected Action CreateTriggerChangeAction(Model.IHistoryData historyData, Action underlyingAction)
        {
            return CreateTriggerChangeAction(undoGroup =>
            {
                // Added before underlyingAction runs, and the change itself runs inside a
                // change-rules scope for this block's trigger that closes before the undo group
                // does.
                undoGroup.Add(historyData);

                using (ContainerFactoryBase.Container.Resolve<ITriggerChangedRulesService>().BeginChange(Trigger))
                {
                    underlyingAction();
                }
            });
        }
    }
}
