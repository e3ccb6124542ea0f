/*
 * Pairs a drop area and a drag item as the two children of one composite shape, side by side at
 * the parent's Top. Initialize creates both children. PositionChildren runs on layout, on location
 * changes and on every third counted resize; it gives each child half of the width minus a 16-unit
 * gap and places the drag item to the right of the drop area. OnSizeChanged and NotifyTextChanged
 * keep the heights equal. The editable flag is pushed down to both children, decides the size
 * handles and timeline visibility, and is saved both as an XML attribute and in binary
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using static Zaldaren.Design.ShapeFactory;

namespace Zaldaren.Design.Shapes.Controls
{
    using Resources = Zaldaren.Design.Properties.Resources;
    using VerticalAlign = Zaldaren.Enums.VerticalAlign;

    [Serializable]
    public sealed class MatchingDragDropItem : Shape, IComparable, IMatchingDragDropItemShape
    {
        public const string LocalName = "matchDragDropItem";

        #region Overrides of Shape

        protected override XName XName => LocalName;

        #endregion

        /// <summary>
        /// Sets up a new item at the default height of 50, hidden from the timeline and with center
        /// size handles. It then creates the drop area on the left and the drag item on the right,
        /// both as tall as the item.
        /// </summary>
        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            ShowInTimeline = false;
            Layer.SizeHandles = Handles.Center;
            Height = defaultheight;
            MatchingDDDropArea dropArea = Create<MatchingDDDropArea>(slide, null);
            dropArea.Height = Height;
            // Each child takes half of what is left after the gap: a Width of 216 gives (216 - 16)
            // / 2 = 100 per child.
            dropArea.Width = (Width - ItemBetweenMargin) / 2;
            dropArea.Top = Top;
            dropArea.Left = Left;
            Children.Add(dropArea);
            MatchingDDDragItem dragItem = Create<MatchingDDDragItem>(slide, null);
            dragItem.Height = Height;
            dragItem.Width = (Width - ItemBetweenMargin) / 2;

            dragItem.Top = Top;
            // The drop area's size and position are set before this line because the drag item's
            // Left is derived from dropArea.Right.
            dragItem.Left = dropArea.Right + ItemBetweenMargin;
            Children.Add(dragItem);
        }

        /// <summary>
        /// Horizontal gap between the two children, used by both Initialize and PositionChildren.
        /// </summary>
        private const float ItemBetweenMargin = 16;
        private bool editable;

        #region Constructors

        public MatchingDragDropItem()
        {
        }

        public MatchingDragDropItem(MatchingDragDropItem other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            editable = other.editable;
        }

        public MatchingDragDropItem(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        #endregion

        #region Layer

        protected override Type LayerType => typeof(MatchingDragDropItemLayer);

        #endregion

        #region Implementation of IMatchingDragDropItemShape

        /// <summary>
        /// The getter always yields the choice fore color; the setter stores into the base
        /// property, which this getter does not read.
        /// </summary>
        public override ThemeColor DefaultForeColor
        {
            get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);
            set => base.DefaultForeColor = value;
        }

        /// <summary>
        /// Returns the first child that implements the drop-area interface, or null when there are
        /// no children or none match; DragItem below works the same way for the drag item.
        /// </summary>
        public IMatchingDDDropAreaShape DropArea
        {
            get
            {
                if (Children != null)
                    foreach (IShape shape in Children.AsReadOnly())
                    {
                        if (shape is IMatchingDDDropAreaShape)
                            return ((IMatchingDDDropAreaShape) shape);
                    }
                return null;
            }
        }

        public IMatchingDDDragItemShape DragItem
        {
            get
            {
                if (Children != null)
                    foreach (IShape shape in Children.AsReadOnly())
                    {
                        if (shape is IMatchingDDDragItemShape)
                            return ((IMatchingDDDragItemShape) shape);
                    }
                return null;
            }
        }

        /// <summary>
        /// Setting the flag forwards it to whichever children exist, then stores it and makes the
        /// item show in the timeline exactly when it is editable.
        /// </summary>
        public bool Editable
        {
            get => editable;
            set
            {
                var dragItem = DragItem;
                if (dragItem != null)
                    dragItem.Editable = value;
                var dropArea = DropArea;
                if (dropArea != null)
                    dropArea.Editable = value;

                // Corner handles are applied to an existing layer only when editing is turned on;
                // a layer created later gets its handles from CreateLayerInstance.
                if (value && HasLayer)
                    Layer.SizeHandles = Handles.Corners;

                editable = value;
                ShowInTimeline = editable;
            }
        }

        #endregion

        #region Overrides of Shape

        public override bool SupportsEmphasisAnimation => false;

        public override string PluralTriggerDescription => Resources.TheMatchingItems;

        protected override string DefaultTypeName => Resources.DefaultNameMatchingItem;

        protected override string DefaultName => Resources.DefaultNameMatchingItem;

        protected override string InteractionTypeId => "Drag and Drop";

        public override bool CanMove => false;

        /// <summary>
        /// Copies the new height to both children, but only when both exist, so the row keeps a
        /// single height.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (DragItem != null
                && DropArea != null)
            {
                DragItem.Height = Height;
                DropArea.Height = Height;
            }
        }

        /// <summary>
        /// Inline editing is handed to the drop area, which is first made the only selection; with
        /// no drop area nothing happens.
        /// </summary>
        public override void InlineEdit(IUndoGroup undoGroup = null)
        {
            var dropArea = DropArea;
            if (dropArea != null)
            {
                dropArea.SelectOnly(ShapeSelectionReason.InlineEdit);
                dropArea.InlineEdit(undoGroup);
            }
        }

        public override bool CanFormat => false;

        public override void PerformLayout(RectangleF layoutRectangle)
        {
            base.PerformLayout(layoutRectangle);
            PositionChildren();
        }

        protected override void OnLocationChanged(LocationEventArgs e)
        {
            base.OnLocationChanged(e);
            PositionChildren();
        }

        /// <summary>
        /// Counts resize notifications from Resize and NotifyChildResized between relayouts.
        /// </summary>
        private int resizecount;

        /// <summary>
        /// Relayouts only once the count passes 2. The third notification repositions the children,
        /// tells the parent this item moved for a resize, and resets the count to 0; the first two
        /// calls only increment it.
        /// </summary>
        private void CheckResize()
        {
            if (resizecount > 2)
            {
                PositionChildren();
                if (Parent != null)
                    Parent.NotifyChildMoved(this, MoveReason.Resize);
                resizecount = 0;
            }
        }

        public void NotifyChildResized()
        {
            resizecount++;
            CheckResize();
        }

        public override void Resize(Size oldSize, Size newSize)
        {
            base.Resize(oldSize, newSize);
            resizecount++;
            CheckResize();
        }

        /// <summary>
        /// Lays out both children from the item's current Top, Left and Width. The drag item is
        /// placed only when a drop area exists, since its Left comes from the drop area's Right.
        /// </summary>
        public void PositionChildren()
        {
            var dropArea = DropArea;
            if (dropArea != null)
            {
                dropArea.Top = Top;
                dropArea.Left = Left;
                dropArea.Width = (Width - ItemBetweenMargin) / 2;

                var dragItem = DragItem;
                if (dragItem != null)
                {
                    dragItem.Top = Top;
                    dragItem.Left = dropArea.Right + ItemBetweenMargin;
                    dragItem.Width = (Width - ItemBetweenMargin) / 2;
                }
            }
        }

        private const float defaultheight = 50;

        /// <summary>
        /// Equalizes heights after one child's text changes. The other child is whichever of the
        /// two is not the sender, and the method returns early if that child is missing.
        /// </summary>
        public void NotifyTextChanged(IButtonBaseShape sender)
        {
            IButtonBaseShape other = DragItem;
            if (other == sender)
                other = DropArea;
            if (other == null)
                return;

            sender.ResizeToFitText();
            other.ResizeToFitText();
            sender.VerticalAlign = VerticalAlign.Middle;
            other.VerticalAlign = VerticalAlign.Middle;

            // Both children end at the larger of the sender's fitted height and the other's fitted
            // height floored at 50. Sender 30 and other 40 give 50 for both; sender 80 and other
            // 40 give 80 for both.
            if (other.Height < defaultheight)
                other.Height = defaultheight;

            if (sender.Height < other.Height)
                sender.Height = other.Height;


            other.Height = sender.Height;
            // The item adopts the shared height, and that value is remembered as NaturalHeight.
            Height = sender.Height;

            naturalheight = Height;
        }

        /// <summary>
        /// Starts at the default height and is updated only by NotifyTextChanged.
        /// </summary>
        private float naturalheight = 50;

        public float NaturalHeight => naturalheight;

        /// <summary>
        /// The item itself yields no text, whatever text is passed in.
        /// </summary>
        protected override string GetTextCore(string text, DrawingTheme drawingTheme)
        {
            return string.Empty;
        }

        #endregion

        #region Implementation of ITimeCollectionItem

        public int ActualStartTime => StartTime;


        /// <summary>
        /// Walks up every ancestor and returns the EndTime of the topmost one; with no parent it is
        /// the item's own EndTime.
        /// </summary>
        public int ActualEndTime
        {
            get
            {
                var endTime = EndTime;

                var parent = Parent;
                while (parent != null)
                {
                    endTime = parent.EndTime;
                    parent = parent.Parent;
                }

                return endTime;
            }
        }

        #endregion

        #region Implementation of IPublishObject

        public override bool CanPublish => false;

        /// <summary>
        /// The only player event added is a show action at ActualStartTime for this item's
        /// UniqueKey.
        /// </summary>
        protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            timeLine.AddAction(ActualStartTime, PlayerUtils.GetShowAction(UniqueKey), null);
        }

        #endregion

        #region Serialization

        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            xelement.Add(new XAttribute("edit", editable));
            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The explicit bool conversion needs the edit attribute to be present; XML without it
            // throws here rather than defaulting to false.
            editable = (bool)xelement.Attribute("edit");
        }

        private MatchingDragDropItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("editable", editable);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context)) return true;
            if (entry.GetBoolean(c, "editable", ref editable)) return true;
            return false;
        }

        #endregion

        #region Overrides of ShapeBase

        /// <summary>
        /// New layers get corner handles when editable and center handles otherwise, matching what
        /// Initialize and the Editable setter apply.
        /// </summary>
        protected override ShapeLayer CreateLayerInstance()
        {
            var layer = base.CreateLayerInstance();
            if (Editable)
                layer.SizeHandles = Handles.Corners;
            else
                layer.SizeHandles = Handles.Center;
            return layer;
        }

        #endregion

        #region Implementation of IComparable

        /// <summary>
        /// Orders items by Top alone, so sorting puts the item nearer the top first; items at the
        /// same Top compare equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            var shape = obj as IShape;
            if (Top > shape.Top)
                return 1;
            if (Top < shape.Top)
                return -1;
            return 0;
        }

        #endregion

        #region Implementation of IMatchingDragDropItemShape

        /// <summary>
        /// Always reports true, and any value assigned is ignored.
        /// </summary>
        public bool IncludeInShuffle
        {
            get => true;
            set { }
        }

        /// <summary>
        /// The match for this item is its own drag item, or null if it has none.
        /// </summary>
        public IShape Match => DragItem;

        #endregion
    }
}
