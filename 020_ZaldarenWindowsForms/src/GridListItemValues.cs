/*
 * A serializable, typed collection of GridListItemValue objects; it is the set a GridListRow
 * receives through Values and indexes by DataID. It can be built empty, read through the base type
 * from XML, restored by deserialization, or filled from a sequence.
 */
#region

using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;

#endregion

namespace Zaldaren.Windows.Forms {   

   [Serializable]
   public sealed class GridListItemValues : SerializedCollectionBase<GridListItemValue> {
      public GridListItemValues() {
      }

      public GridListItemValues(System.Collections.Generic.IEnumerable<GridListItemValue> values) : this() {
         // Values are added in sequence order; a null sequence fails here.
         foreach (var value in values) {
            Add(value);
         }
      }

      public GridListItemValues(XElement xelement, IXContext context) : base(xelement, context) { }

      protected override GridListItemValue CreateChildItem(XElement xelement, IXContext context) => throw new NotImplementedException();

      #region Serialization
      private GridListItemValues(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
      #endregion
   }
}
