/*
 * A cell value keyed by DataID, which a GridListRow matches to a column; it carries display
 * options such as the column override, images and editability. Setting Value raises ValueChanging,
 * stores the value, mirrors a bool into the cell's check box, and sends a ValueChanged item event
 * through the row's item while grid updates are suspended, then raises ValueChanged. Value, Image,
 * Checked, OnButtonClicked and Refresh reach the screen only through the Item link to the
 * displayed cell; without it they just change fields. Saved state is restored either from XML in
 * ReadXElement or entry by entry during deserialization.
 */
#region

using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;

#endregion

namespace Zaldaren.Windows.Forms {   

   [Serializable]
   public partial class GridListItemValue : CollectionItem {
      public event EventHandler ValueChanging;
      public event EventHandler ValueChanged;

      /// <summary>
      /// DataID is the key GridListRow uses to pair this value with the column that has the same
      /// DataID.
      /// </summary>
      public GridListItemValue(string dataID) {
         this.dataID = dataID;
      }

      protected override System.Xml.Linq.XName XName => throw new NotImplementedException();

      private string dataID = string.Empty;

      public string DataID => dataID;

      private object[] combovalues;
      private object val;
      private string heading = string.Empty;
      private bool overridecolumns;
      private GridListItemDisplayType overridecolumndisplaytype;
      private string[] hyperlinkids = new string[0];
      private Image image;
      private Image rightimage;
      private bool editable = true;
      private bool isChecked;
      private GridListItem item;

      public virtual object[] ComboValues { get => combovalues; set => combovalues = value; }

      public object Value {
         get => val;
         set {
            // The object comparison is by reference, so an equal boxed int or an equal string
            // built separately still counts as a change. The checks below only hold back
            // ValueChanging in those cases; storing and the later notifications still run.
            if (val != value) {
               if (ValueChanging != null) {
                  var okToRaise = true;

                  // this is a hack because columns bind to parent object, item.value. OnChange is raised whenever it is accessed,
                  // but you cannot call Equals on elements, because sometimes its null...
                  if (val is string && value != null) {
                     if (val.ToString() == value.ToString()) {
                        okToRaise = false;
                     }
                  } else if (val == null) {
                     okToRaise = false;
                  } else if (val is int && value is int && val.ToString() == value.ToString()) {
                     okToRaise = false;
                  }

                  if (okToRaise) {
                     ValueChanging(this, EventArgs.Empty);
                  }
               }

               val = value;

               // A bool value is mirrored into the cell's check box straight away.
               if (item != null) {
                  if (val is bool) {
                     // this is an absolute hack... what about all the other derived classes... blah...
                     item.SetCheckBoxDisplay((bool)val);
                  }
               }

               if (Item != null) {
                  if (item.Row.Item != null) {
                     // The previous SuspendUpdates value is restored rather than set to false, so
                     // a suspension already in force outside this setter keeps holding.
                     // Invalidate(true) then repaints the row and its child controls once.
                     var suspend = item.GridList.SuspendUpdates;
                     item.GridList.SuspendUpdates = true;

                     Item.Row.Item.OnItemEvent(this, GridListItemEvent.ValueChanged);
                     item.GridList.SuspendUpdates = suspend;
                     item.Row.Invalidate(true);
                  }
               }

               if (ValueChanged != null) {
                  ValueChanged(this, EventArgs.Empty);
               }
            }
         }
      }

      public string Heading { get => heading; set => heading = value; }

      public bool OverrideColumns { get => overridecolumns; set => overridecolumns = value; }

      public GridListItemDisplayType OverrideColumnDisplayType { get => overridecolumndisplaytype; set => overridecolumndisplaytype = value; }

      public string[] HyperlinkIDs { get => hyperlinkids; set => hyperlinkids = value; }

      public virtual Image Image {
         get => image;
         set {
            image = value;
            // Only Image repaints the row; a change to RightImage shows at the next repaint.
            if (Item != null && Item.Row != null) {
               Item.Row.Invalidate();
            }
         }
      }

      public Image RightImage { get => rightimage; set => rightimage = value; }

      public bool Editable { get => editable; set => editable = value; }

      public bool Checked {
         get => isChecked;
         set {
            // CheckedChanged is sent only on a real change while bound to a cell, and it assumes
            // that cell's row has an item.
            if (isChecked != value) {
               isChecked = value;

               if (Item != null) {
                  Item.Row.Item.OnItemEvent(this, GridListItemEvent.CheckedChanged);
               }
            }
         }
      }

      internal void OnButtonClicked() {
         if (Item != null) {
            Item.Row.Item.OnItemEvent(this, GridListItemEvent.ButtonClicked);
            item.Row.Refresh();
         }
      }

      // this relates to the display of the grid. these properties are normally transfered to the GridListItem...
      public GridListItem Item { get => item; set => item = value; }

      public void Refresh() {
         if (Item != null && Item.Row != null) {
            Item.Row.Invalidate();
         }
      }

      public override void ReadXElement(XElement xelement, IXContext context) {
         base.ReadXElement(xelement, context);

         // The explicit XAttribute casts give null for a missing dataId but throw for a missing
         // checked attribute. A missing value element fails on the next line.
         dataID = (string)xelement.Attribute("dataId");

         isChecked = (bool)xelement.Attribute("checked");

         var elemValue = xelement.Element("value");
         var type = (string)elemValue.Attribute("type");

         // The type attribute picks how the value is read. Any unknown type yields null, and for
         // object the payload comes from the outer element's val child, not from value.
         if (type == "string") {
            val = elemValue.Value;
         } else if (type == "int") {
            val = (int)elemValue;
         } else if (type == "object") {
            val = CreateValueObject(xelement.Element("val"), context);
         } else {
            val = null;
         }
      }

      #region Serialization

      /// <summary>
      /// These three names are the ones the entry handler below looks for.
      /// </summary>
      public override void GetObjectData(SerializationInfo info, StreamingContext context) {
         base.GetObjectData(info, context);
         info.AddValue("value", Value);
         info.AddValue("dataID", DataID);
         info.AddValue("checked", Checked);
      }

      protected GridListItemValue(SerializationInfo info, StreamingContext context) : base(info, context) {
      }

      public override void SetObjectData(SerializationInfo info, StreamingContext context) {
         base.SetObjectData(info, context);
      }

      /// <summary>
      /// Each entry is offered to the base class first, then matched against value, dataID and
      /// checked in turn; true means the entry was used, false that nothing here knows it.
      /// </summary>
      protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context) {
         if (base.SetObjectData(entry, c, context)) {
            return true;
         }

         object entryValue;
         if ((entryValue = entry.GetValue("value")) != null) {
            val = entryValue;
            return true;
         }

         if (entry.GetString(c, "dataID", ref dataID)) {
            return true;
         }

         if (entry.GetBoolean(c, "checked", ref isChecked)) {
            return true;
         }

         {
            return false;
         }
      }

      #endregion
   }
}
