using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The tabs of a tabbed dialog, in the order they are shown.
    /// </summary>
    public class TabCollection : Collection<ITab>, IDisposable
    {
        /// <summary>Disposes the tabs that hold resources and empties the collection.</summary>
        public void Dispose()
        {
            foreach (var tab in this.OfType<IDisposable>().ToList())
            {
                tab.Dispose();
            }

            Clear();
        }

        /// <summary>The first tab with the given name, or null.</summary>
        public ITab FindByName(string name) =>
            this.FirstOrDefault(tab => string.Equals(tab.Name, name, StringComparison.Ordinal));
    }
}
