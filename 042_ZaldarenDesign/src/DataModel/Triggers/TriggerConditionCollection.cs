/*
 * Wraps a TriggerConditionsModel as a list of condition items tied to one trigger. It builds an
 * item for each child model and, after model changes, points every item's Owner back at this
 * collection. It also passes GUID replacement and GUID enumeration down to the items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design.DataModel.Triggers
{
    [Serializable]
    public sealed class TriggerConditionCollection : ModelCollectionBase<TriggerConditionsModel, TriggerConditionItemModel, ITriggerConditionItem>, ITriggerConditions, IIdentifierOwner
    {
        private ITriggerBase trigger;

        public ITriggerBase Trigger { get => trigger; set => trigger = value; }
        /// <summary>
        /// Only items that implement IIdentifierOwner contribute, and their GUID pairs are
        /// flattened into one sequence.
        /// </summary>
        IEnumerable<(Guid, IIdentifierOwner)> IIdentifierOwner.Guids => this.OfType<IIdentifierOwner>().SelectMany(item => item.Guids);

        public TriggerConditionCollection(ITriggerBase trigger, TriggerConditionsModel model) : base(model)
        {
            this.trigger = trigger;
        }

        private TriggerConditionCollection(SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public void ReplaceGuidFast(Guid oldGuid, Guid newGuid)
        {
            foreach (ITriggerConditionItem c in this)
                c.ReplaceGuidFast(oldGuid, newGuid);
        }

        public ITriggerConditionItem AddCondition(Action<ITriggerConditionItem> initializeItem = null)
        {
            var c = new TriggerConditionItem();
            // The initializer runs before Add, so the item is fully set up before it joins the
            // collection.
            initializeItem?.Invoke(c);
            Add(c);
            return c;
        }

        protected override ITriggerConditionItem CreateChildItem(TriggerConditionItemModel childModel)
        {
            return new TriggerConditionItem(childModel);
        }

        public override void OnModelChanged()
        {
            base.OnModelChanged();

            // Each item is cast to TriggerConditionItem, so any other ITriggerConditionItem
            // implementation in the list would throw InvalidCastException here.
            ForEach(c => ((TriggerConditionItem)c).Owner = this);
        }
    }
}
