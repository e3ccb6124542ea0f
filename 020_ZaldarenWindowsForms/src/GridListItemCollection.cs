#region

using System;
using System.Collections;

#endregion

namespace Zaldaren.Windows.Forms {
   [Serializable()]
   public sealed class GridListItemCollection : CollectionBase {
      private IntPtr handle = IntPtr.Zero;

      #region Constructor

      public GridListItemCollection() {
      }

      #endregion

      #region Implementation

      public IGridListItem this[int index] {
         get => (IGridListItem)List[index];
         set => List[index] = value;
      }

      public int Add(IGridListItem value) =>
         // Always adds the value to the end of the collection.
         List.Add(value);

      public int IndexOf(IGridListItem value) =>
         List.IndexOf(value);

      public void Insert(int index, IGridListItem value) =>
         // Inserts the value at the specified index.
         List.Insert(index, value);

      public void Remove(IGridListItem value) =>
         // Removes the first occurrence of the value 
         // in the collection.
         List.Remove(value);

      public bool Contains(IGridListItem value) =>
         List.Contains(value);

      public IntPtr GridListHandle { get => handle; set => handle = value; }
      #endregion
   }
}
