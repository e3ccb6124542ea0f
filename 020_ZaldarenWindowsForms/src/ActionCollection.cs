/*
 * A typed list of IPublishAction items built on CollectionBase, with add, insert, remove, search
 * and copy members that cast to and from the interface. The copy constructor makes a new list
 * holding the same action references in the same order. The publish dialog uses that copy so a
 * target can change its own list of actions without changing the shared one.
 */
using System;
using System.Collections;

namespace Zaldaren.Windows.Forms
{
	public class ActionCollection : CollectionBase
	{
        #region Constructors (2)

        public ActionCollection()
        {
        }

        /// <summary>
        /// Enumerates c and adds each action in order, so the result has the same count and order
        /// as c, with the same objects rather than copies of them.
        /// </summary>
        public ActionCollection(ActionCollection c)
        {
            foreach (IPublishAction action in c)
            {
                Add(action);
            }
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// The getter casts the stored item back to IPublishAction; an index outside 0..Count-1
        /// throws from the underlying list.
        /// </summary>
        public IPublishAction this[int index]
        {
            get
            {
                return (IPublishAction) List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        #endregion Properties 

        #region Methods (7) 

        /// <summary>
        /// Returns the position the action was stored at, which is the previous Count.
        /// </summary>
        public int Add(IPublishAction action)
        {
            return List.Add(action);
        }

        public bool Contains(IPublishAction action)
        {
            return List.Contains(action);
        }

        public void CopyTo(IPublishAction[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public int IndexOf(IPublishAction action)
        {
            return List.IndexOf(action);
        }

        public void Insert(int index, IPublishAction action)
        {
            List.Insert(index, action);
        }

        public void Remove(IPublishAction action)
        {
            List.Remove(action);
        }

        #endregion Methods 
	}
}
