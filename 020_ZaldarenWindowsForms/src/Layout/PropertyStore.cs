using System.Collections.Generic;

namespace Zaldaren.Windows.Forms.Layout
{
    /// <summary>
    /// Per-element property storage of an <see cref="IArrangedElement"/>: values by property key.
    /// </summary>
    internal class PropertyStore : Dictionary<int, object>
    {
    }
}
