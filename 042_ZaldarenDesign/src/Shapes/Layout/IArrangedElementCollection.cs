using Zaldaren.Collections.Generic;

namespace Zaldaren.Design.Shapes.Layout;

/// <summary>
/// The children of an arranged element, in layout order.
/// </summary>
public interface IArrangedElementCollection<T> : IThreadSafeList<T>
    where T : class
{
}
