/*
 * Adapts a TriggerConditionItem to the IConditionItem interface so view-model code can read and
 * edit a condition through that interface. Each property getter and setter forwards to the wrapped
 * item, so the wrapper holds no state of its own and every edit lands directly on that item.
 * DialTriggerWizardRule relies on this: it sets properties on a new wrapper and then adds the
 * wrapped item itself to the trigger's conditions.
 */
using System;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ConditionItemWrapper : IConditionItem
    {
        /// <summary>
        /// The one backing object for every property below, fixed at construction and never
        /// replaced.
        /// </summary>
        private readonly TriggerConditionItem conditionItem;

        public string Description => conditionItem.Description;


        public string BoolValue
        {
            get { return conditionItem.BoolValue; }
            set { conditionItem.BoolValue = value; }
        }

        public string ShapeStateName
        {
            get { return conditionItem.ShapeStateName; }
            set { conditionItem.ShapeStateName = value; }
        }

        public string ShapeStateLocalName => conditionItem.ShapeStateLocalName;

        public string Value1
        {
            get { return conditionItem.Value1; }
            set { conditionItem.Value1 = value; }
        }

        public string Value2
        {
            get { return conditionItem.Value2; }
            set { conditionItem.Value2 = value; }
        }

        public double FloatValue1
        {
            get { return conditionItem.FloatValue1; }
            set { conditionItem.FloatValue1 = value; }
        }

        public double FloatValue2
        {
            get { return conditionItem.FloatValue2; }
            set { conditionItem.FloatValue2 = value; }
        }

        /// <summary>
        /// Returns the wrapped item itself, so callers can add it to or remove it from a trigger's
        /// Conditions list.
        /// </summary>
        public TriggerConditionItem LegacyConditionItem => conditionItem;

        public Guid ShapeGuid
        {
            get { return conditionItem.ShapeGuid; }
            set { conditionItem.ShapeGuid = value; }
        }

        public Guid VariableGuid
        {
            get { return conditionItem.VariableGuid; }
            set { conditionItem.VariableGuid = value; }
        }

        public Guid Variable2Guid
        {
            get { return conditionItem.Variable2Guid; }
            set { conditionItem.Variable2Guid = value; }
        }

        public TriggerConditionDataType TriggerConditionDataType
        {
            get { return conditionItem.TriggerConditionDataType; }
            set { conditionItem.TriggerConditionDataType = value; }
        }

        public bool LightBoxed
        {
            get { return conditionItem.LightBoxed; }
            set { conditionItem.LightBoxed = value; }
        }

        public Operators Operator
        {
            // Maps onto the wrapped item's _Operator member.
            get { return conditionItem._Operator; }
            set { conditionItem._Operator = value; }
        }

        public Operators ShapeStateOperator
        {
            get { return conditionItem.ShapeStateOperator; }
            set { conditionItem.ShapeStateOperator = value; }
        }

        public TriggerANDOR AndOr
        {
            get { return conditionItem.AndOr; }
            set { conditionItem.AndOr = value; }
        }

        /// <summary>
        /// Returns the wrapped item typed as IHistoryData, so history code works on the same object
        /// that the setters change.
        /// </summary>
        public Zaldaren.Model.IHistoryData HistoryData => conditionItem;

        /// <summary>
        /// Read-only here; the wrapped item computes it.
        /// </summary>
        public bool UsingVariable => conditionItem.UsingVariable;


        public ConditionItemWrapper(TriggerConditionItem conditionItem)
        {
            this.conditionItem = conditionItem;
        }
    }
}
