/*
 * Spinner command for the value of the variable bound to a single selected control. Subclasses
 * supply the selection test, the current variable and the selected control. This class passes them
 * to the spinner base through the ShouldEnableCommand and EnlistInTransaction hooks. OnUpdate
 * keeps one ValueChanged subscription on the selected control and moves it when the selection
 * changes, so value changes made on the control refresh the command.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls;
using ElbeLia.Ribbon.Widgets;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.Triggers;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Zaldaren.Enums;
using System.Drawing;

namespace ElbeLia.Commands
{
    public abstract class RibbonControlVariableValueCommand : RibbonSpinnerCommand
    {
        #region Fields

        /// <summary>
        /// The control whose ValueChanged event is currently subscribed; OnUpdate compares it by
        /// reference to decide whether to move the subscription.
        /// </summary>
        IVariableControl selectedVariableControl;

        #endregion

        #region Abstract

        protected abstract bool IsSingleControlInstanceSelected { get; }

        protected abstract IControlVariable CurrentControlVariable { get; }

        protected abstract IVariableControl SelectedVariableControl { get; }
        #endregion

        #region Constructor

        internal RibbonControlVariableValueCommand()
        {
            Image = null;

            Events = ProjectEvent.CurrentProjectChanged |
                        ProjectEvent.CurrentProjectChanged |
                        ProjectEvent.CurrentProjectChanged |
                        ProjectEvent.ShapeSelectionChanged |
                        ProjectEvent.CurrentSceneChanged |
                        ProjectEvent.TimeManagerChanged |
                        ProjectEvent.CurrentSlideChanged |
                        ProjectEvent.HistoryChanged;

            Enabled = false;
            Visible = true;
        }

        #endregion

        #region Methods

        public override string Text => Resources.VariableColon;
        public override string ToolTipTitle => string.Empty;

        protected override bool ShouldEnableCommand => IsSingleControlInstanceSelected;

        protected override void EnlistInTransaction(Zaldaren.Undo.IUndoGroup currentTransaction)
        {
            // Only the current variable is enlisted in the spinner's undo transaction, not the
            // control itself.
            currentTransaction.Add(CurrentControlVariable);
        }
        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            var variableControl = SelectedVariableControl;

            // A state shape is replaced by the shape that owns the state, so the subscription
            // targets that underlying control.
            if (variableControl != null && variableControl.IsStateShape)
            {
                variableControl = GetShapeFromShapeState(variableControl);
            }

            // The result can be null when the slide is not an IShapeState or its shape is not an
            // IVariableControl; that clears the subscription.
            if (selectedVariableControl != variableControl)
            {
                if (null != selectedVariableControl)
                {
                    // The old control is unsubscribed before switching, so it no longer triggers
                    // updates for this command.
                    selectedVariableControl.ValueChanged -= variableControl_ValueChanged;
                }

                selectedVariableControl = variableControl;
                if (null != selectedVariableControl)
                {
                    selectedVariableControl.ValueChanged += variableControl_ValueChanged;
                }
            }

            // The base update runs only after the subscription is settled for the current
            // selection.
            base.OnUpdate();
        }

        private void variableControl_ValueChanged(object sender, EventArgs e)
        {
            // Any value change on the watched control reruns Update, so the spinner reflects edits
            // made outside the ribbon.
            Update();
        }

        private IVariableControl GetShapeFromShapeState(IVariableControl control)
        {
            if (control.Slide is IShapeState state)
            {
                return state.Shape as IVariableControl;
            }

            return null;
        }
        #endregion
    }
}
