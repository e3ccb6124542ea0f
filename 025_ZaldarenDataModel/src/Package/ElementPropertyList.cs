using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// The attribute or element properties of one model type, in declaration order (base class
    /// first).
    /// </summary>
    internal sealed class ElementPropertyList<T> : ReadOnlyCollection<ElementProperty<T>> where T : class
    {
        public ElementPropertyList(IList<ElementProperty<T>> list) : base(list)
        {
        }

        public ElementPropertyCollection<T> WrapElement(ModelElement element) => new ElementPropertyCollection<T>(this, element);
    }
}
