using System.Collections;
using System.Collections.Generic;

namespace ElbeLia.AssetLibrary.Internal
{
    /// <summary>
    /// The library's name order in either direction: names as people read them (042's
    /// <see cref="Zaldaren.Design.Triggers.NaturalStringComparer"/>: "Item 2" before "Item 10"),
    /// reversed when descending.
    /// </summary>
    internal sealed class NaturalStringComparer : IComparer<string>, IComparer
    {
        private readonly IComparer<string> order = new Zaldaren.Design.Triggers.NaturalStringComparer();
        private readonly bool descending;

        public NaturalStringComparer(bool descending) => this.descending = descending;

        public int Compare(string x, string y) => descending ? order.Compare(y, x) : order.Compare(x, y);

        int IComparer.Compare(object x, object y) => Compare(x as string, y as string);
    }
}
