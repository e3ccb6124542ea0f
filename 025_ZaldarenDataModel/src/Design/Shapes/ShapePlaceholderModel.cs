/*
 * Stores a shape's placeholder identity: a guid, a PlaceholderType and a sub-type string. Type and
 * SubType attributes are written only when they are set. ShapeModel writes the whole element only
 * when at least one of the three fields is set.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;
using Guid = System.Guid;

namespace Zaldaren.DataModel.Design.Shapes
{
    [Schema("ph")]
    public sealed class ShapePlaceholderModel : ModelLeafElement
    {
        [Schema("g"), NotRequired]
        public GuidValue Guid { get; set; } = (GuidValue)System.Guid.Empty;

        [Schema("type")]
        public EnumValue<PlaceholderType> Type { get; set; } = PlaceholderType.None;

        [Schema("subType")]
        public StringValue SubType { get; set; } = (StringValue)"";

        /// <summary>
        /// Type is omitted while it is None and SubType while it is empty. Guid, marked
        /// NotRequired, follows the base rule.
        /// </summary>
        internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            switch (attr.Property.PropertyName)
            {
                case nameof(Type):
                    return Type != PlaceholderType.None;
                case nameof(SubType):
                    return !string.IsNullOrEmpty(SubType);
                default:
                    return base.CanAddAttribute(attr, writer);
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapePlaceholderModel>(deep);
        }
    }
}
