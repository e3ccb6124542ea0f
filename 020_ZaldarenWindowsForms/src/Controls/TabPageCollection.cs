/*
 * Presents the TabPage children of a TabControl as an IList without storing any pages itself.
 * Every read, including Count, the indexer, IndexOf, enumeration and CopyTo, builds a fresh list
 * of the control's TabPage children in Controls order. Indices therefore skip controls that are
 * not pages, and each call allocates. Additions and removals go directly to the control's Controls
 * collection. The non-generic IList members accept only TabPage values, and Insert throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;

namespace Zaldaren.Windows.Forms.Controls;

public  class TabPageCollection : IList
    {
        readonly TabControl tabcontrol;

        public TabControl TabControl
        {
            get { return tabcontrol; }
        }

        protected internal TabPageCollection(TabControl tabControl)
        {
            tabcontrol = tabControl;
        }

        #region Add

        public virtual void Add(TabPage tabPage)
        {
            tabcontrol.Controls.Add(tabPage);
        }

        public void AddRange(TabPage[] tabPages)
        {
            tabcontrol.Controls.AddRange(tabPages);
        }

        #endregion

        #region Contains

        public bool Contains(TabPage tabPage)
        {
            return tabcontrol.Controls.Contains(tabPage);
        }

        /// <summary>
        /// A snapshot in child order; changing the returned list does not change the control.
        /// </summary>
        public List<TabPage> GetTabPages()
        {
            return tabcontrol.Controls.OfType<TabPage>().ToList();
        }
        
        #endregion

        #region CopyTo
        public void CopyTo(TabPage[] tabPages, int index)
        {
            GetTabPages().CopyTo(tabPages, index);
        }

        #endregion

        #region IndexOf

        public int IndexOf(TabPage tabPage)
        {
            return GetTabPages().IndexOf(tabPage);
        }

        #endregion

        #region Remove
        public virtual void Remove(TabPage tabPage)
        {
            // Remove alone marshals to the control's thread, synchronously through Invoke, and
            // then repeats itself there. The other members here touch Controls on the calling
            // thread.
            if (tabcontrol.InvokeRequired)
            {
                tabcontrol.Invoke((MethodInvoker)delegate
                {
                    Remove(tabPage);
                });

                return;
            }

            tabcontrol.Controls.Remove(tabPage);
        }
        #endregion

        #region SetChildIndex

        /// <summary>
        /// The index is a position among tab pages, and it must name an existing page or an
        /// exception is thrown.
        /// </summary>
        public void SetChildIndex(TabPage tabPage, int index)
        {
            if (!this.Contains(tabPage))
                throw new ArgumentException("TabPage is not in TabPageCollection");

            if (index >= this.Count || index < 0)
                throw new ArgumentOutOfRangeException("index must be in range of tabpage indexes");

            // With the feature on, the page position is turned into a Controls index. For example,
            // with Controls [button, pageA, pageB], moving pageB to 0 finds pageA at Controls
            // index 1 and moves pageB there. With the feature off, raw index 0 would place pageB
            // before the button.
            if (Zaldaren.Configuration.Features.SlideTabImprovements.IsAvailable(false))
            {
                var b = this[index];

                tabcontrol.Controls.SetChildIndex(tabPage, tabcontrol.Controls.IndexOf(b));

            }
            else
            {
                tabcontrol.Controls.SetChildIndex(tabPage, index);
            }
            
            // Runs after every reorder so the tab control can lay its tabs out again.
            tabcontrol.AdjustTabs();
        }
        #endregion

        #region Indexer

        public TabPage this[int index]
        {
            get { return this.GetTabPages()[index]; }
        }
        #endregion

        #region IList Members
        bool IList.IsReadOnly
        {
            get { return false; }
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {

            }
        }

        /// <summary>
        /// The index counts pages only; an index out of range throws from the list indexer.
        /// </summary>
        public void RemoveAt(int index)
        {
            var page = this.GetTabPages()[index];
            tabcontrol.Controls.Remove(page);
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            if (value is TabPage page)
                Remove(page);
        }

        bool IList.Contains(object value)
        {
            return value is TabPage page && Contains(page);
        }

        public void Clear()
        {
            // Walks backwards so that each removal does not shift children that have not been
            // visited yet.
            for (int i = tabcontrol.Controls.Count - 1; i >= 0; i--)
            {
                if (tabcontrol.Controls[i] is TabPage page)
                {
                    tabcontrol.Controls.Remove(page);
                }
            }
        }

        int IList.IndexOf(object value)
        {
            if (value is TabPage page)
                return IndexOf(page);

            return -1;
        }

        int IList.Add(object value)
        {
            if (value is TabPage page)
            {
                tabcontrol.Controls.Add(page);
                // Reports the page's position among tab pages after it has been appended.
                return IndexOf(page);
            }

            throw new NotSupportedException();
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }
        #endregion

        #region ICollection Members

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get { return GetTabPages().Count; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // Only TabPage arrays are accepted; any other array type throws.
            if (array is TabPage[] cast)
                CopyTo(cast, index);
            else throw new NotSupportedException();
        }

        object ICollection.SyncRoot
        {
            // The collection itself serves as the lock object.
            get { return this; }
        }

        public IEnumerator GetEnumerator()
        {
            return this.GetTabPages().GetEnumerator();
        }

        #endregion
    }
