/*
 * Typed list of trigger hyperlinks built on CollectionBase. Each member forwards to the inner
 * IList and casts back to TriggerHyperlink. Add returns the new index, IndexOf returns -1 when the
 * link is absent, and the indexer throws for an index outside 0 to Count - 1.
 */
using System.Collections;

namespace Zaldaren.Design.Triggers.UI
{
    public sealed class TriggerHyperLinkCollection : CollectionBase
    {

        public int Add(TriggerHyperlink r)
        {
            return List.Add(r);
        }

        public void Insert(int i, TriggerHyperlink r)
        {
            List.Insert(i, r);
        }

        public void Remove(TriggerHyperlink r)
        {
            List.Remove(r);
        }

        public int IndexOf(TriggerHyperlink r)
        {
            return List.IndexOf(r);
        }

   

        public TriggerHyperlink this[int i]
        {
            get { return (TriggerHyperlink)List[i]; }
            set { List[i] = value; }
        }
    }
}
