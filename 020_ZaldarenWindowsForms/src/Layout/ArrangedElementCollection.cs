using System.Collections.ObjectModel;

namespace Zaldaren.Windows.Forms.Layout
{
    /// <summary>
    /// The children of an <see cref="IArrangedElement"/>, in layout order.
    /// </summary>
    internal class ArrangedElementCollection : Collection<IArrangedElement>
    {
    }
}
