using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel
{
    /// <summary>
    /// One attribute of a model as a persistence participant sees it: LocalName is the model's
    /// property name (such as "IsModal"), Name the XML attribute name (such as "modal").
    /// </summary>
    public sealed class ModelAttribute
    {
        internal ModelAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry entry)
        {
            LocalName = entry.Property.PropertyName;
            Name = entry.Property.Name.LocalName;
            Value = entry.Value;
        }

        public string LocalName { get; }

        public string Name { get; }

        public SimpleType Value { get; }
    }
}
