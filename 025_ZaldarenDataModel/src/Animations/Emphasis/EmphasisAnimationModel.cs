/*
 * Shared settings for one emphasis animation item: a 750 ms duration, medium amount and out
 * easing. It also has an optional PropertyBagModel child, read and replaced through GetElement and
 * SetElement. The sealed subclasses differ only in their Schema name and clone type.
 */
using System;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Design.PropertyBag;
using Zaldaren.DataModel.Design.PropertyStore;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Animations.Emphasis
{
    [ChildElementInfo(typeof(PropertyBagModel))]
    public class EmphasisAnimationModel : CollectionItemModel
    {
        public PropertyBagModel PropertyBag
        {
            get => GetElement<PropertyBagModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Each subclass overrides this so that a clone keeps its concrete type.
        /// </summary>
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<EmphasisAnimationModel>(deep);
        }

        [Schema("dur")]
        public TimeSpanValue Duration { get; set; } = TimeSpan.FromMilliseconds(750);

        [Schema("amt")]
        public EnumValue<EmphasisAmount> EmphasisAmount { get; set; } = Emphasis.EmphasisAmount.Medium;

        [Schema("eas")]
        public EnumValue<EmphasisEasing> Easing { get; set; } = EmphasisEasing.Out;

        public EmphasisAnimationModel() { }
    }
}
