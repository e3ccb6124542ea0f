/*
 * Base for trigger-list blocks the user can edit. Colours depend on whether the block is assigned,
 * and every edit is wrapped in a batched, undoable change. Subclasses supply EditorType and
 * IsAssigned. Unassigned blocks take their colours from TriggersListStyles; assigned blocks use
 * the base Block colours, except the text colours, which come from the overridable AssignedColor
 * pair. Edits go through CreateTriggerChangeAction, which opens a trigger-list update, a trigger
 * update and a history transaction, records the legacy triggers, and only then runs the caller's
 * change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Model;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    using Zaldaren.Design.Properties;

    internal abstract class EditableBlock : Block, IEditableBlock
    {
        public abstract EditorType EditorType { get; }

        public abstract bool IsAssigned { get; }

        /// <summary>
        /// Shows the hand cursor only when Enabled; otherwise it uses the cursor from Block.
        /// </summary>
        public override Cursor Cursor => Enabled ? Cursors.Hand : base.Cursor;

        #region ListItem Overrides

        public override Color Color => IsAssigned ? AssignedColor : TriggersListStyles.UnassignedColor;
        /// <summary>
        /// Color stays overridable, but the selected and background colours are sealed. Subclasses
        /// can therefore change only the text colours, through AssignedColor and
        /// AssignedSelectedColor.
        /// </summary>
        public sealed override Color SelectedColor => IsAssigned ? AssignedSelectedColor : TriggersListStyles.SelectedUnassignedColor;
        public sealed override Color BackColor => IsAssigned ? base.BackColor : TriggersListStyles.UnassignedBackColor;
        public sealed override Color SelectedBackColor => IsAssigned ? base.SelectedBackColor : TriggersListStyles.SelectedUnassignedBackColor;
        public sealed override Color BorderColor => IsAssigned ? base.BorderColor : TriggersListStyles.UnassignedBorderColor;
        public sealed override Color SelectedBorderColor => IsAssigned ? base.SelectedBorderColor : TriggersListStyles.SelectedUnassignedBorderColor;

        #endregion

        public virtual FontStyle FontStyle => FontStyle.Link;

        public virtual IEnumerable<ILineAction> Actions { get; } = Enumerable.Empty<ILineAction>();

        /// <summary>
        /// Both the trigger must allow editing and the subclass's IsEditable must be true. For
        /// example, MultipleShapeBlock turns IsEditable off when it has no shapes to offer.
        /// </summary>
        public bool Enabled => Trigger.CanEdit && IsEditable;
        protected virtual bool IsEditable => true;
        protected virtual Color AssignedColor => TriggersListStyles.ItemFontColor;
        protected virtual Color AssignedSelectedColor => TriggersListStyles.SelectedItemFontColor;
        protected ITrigger Trigger { get; }

        protected EditableBlock(ITrigger trigger)
        {
            Trigger = trigger;
        }

        /// <summary>
        /// Returns a deferred action, so nothing changes until it is invoked. The transaction
        /// argument goes unused because the wrapper already records the legacy triggers.
        /// </summary>
        protected Action CreateUnitChangeAction<T>(ITriggerUnit<T> unit, T value)
        {
            return CreateTriggerChangeAction(transaction => unit.CreateSetAction(Trigger, value).Invoke());
        }

        /// <summary>
        /// The using blocks dispose in reverse order, so the history transaction closes before the
        /// trigger and list updates end. The legacy triggers are added to the transaction before
        /// changeAction runs, so their earlier state is captured first.
        /// </summary>
        protected Action CreateTriggerChangeAction(Action<IHistoryTransaction> changeAction)
        {
            return () =>
                   {
                       using (ContainerFactoryBase.Container.Resolve<ITriggerList>().BeginUpdate())
                       using (Trigger.BeginUpdate())
                       using (IHistoryTransaction transaction = ContainerFactoryBase.Container.Resolve<IHistory>().BeginTransaction(Resources.ChangeTrigger, null, null))
                       {
                           transaction.Add(Trigger.LegacyITrigger.Triggers);
                           changeAction(transaction);
                       }
                   };
        }

        /// <summary>
        /// Adds historyData to the same transaction before underlyingAction runs, so that object is
        /// recorded before it is changed.
        /// </summary>
        protected Action CreateTriggerChangeAction(IHistoryData historyData, Action underlyingAction)
        {
            return CreateTriggerChangeAction(transaction =>
                                             {
                                                 transaction.Add(historyData);
                                                 underlyingAction();
                                             });
        }
    }
}
