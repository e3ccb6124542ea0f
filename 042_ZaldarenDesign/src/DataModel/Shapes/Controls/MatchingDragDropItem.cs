/*
 * Models one row of a matching drag-and-drop question as a container that owns one drop area on
 * the left and one drag item on the right, separated by a 16-unit gap. The container keeps both
 * children in place on layout and move. It keeps their heights equal to its own, and when either
 * child's text changes it refits both to a shared height of at least 50. Children report resizes
 * back through NotifyChildResized, and the row repositions them only every third call. The row
 * contributes no text and cannot be published; it passes its editable flag and timing to its
 * children and lets rows be ordered by Top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Document;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    [Serializable]
    public sealed class MatchingDragDropItem : Shape<MatchingDragDropItemShapeModel>, IComparable, IMatchingDragDropItemShape
    {
        /// <summary>
        /// Counts resize notifications from the base Resize and from children; CheckResize resets
        /// it to 0 after acting.
        /// </summary>
        int resizecount = 0;
        #region Constructor

        public MatchingDragDropItem() : base(new MatchingDragDropItemShapeModel()) { }
        public MatchingDragDropItem(MatchingDragDropItemShapeModel model) : base(model) { }
        private MatchingDragDropItem(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion

        #region Constructor implementation

        /// <summary>
        /// The two children are created at initialization with a height of 50, each half of the
        /// width minus the gap. For a width of 216, each child is (216-16)/2 = 100 wide; the area
        /// spans Left to Left+100, and the item starts at Left+116.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            ShowInTimeline = false;
            Layer.SizeHandles = Handles.Resize;
            this.Height = defaultheight;

            MatchingDDDropArea area = ShapeFactory.Create<MatchingDDDropArea>(Slide);
            area.Height = Height;
            area.Width = (Width - ItemBetweenMargin) / 2;
            area.Top = Top;
            area.Left = Left;
            this.Children.Add(area);

            MatchingDDDragItem item = ShapeFactory.Create<MatchingDDDragItem>(Slide);
            item.Height = Height;
            item.Width = (Width - ItemBetweenMargin) / 2;
            item.Top = Top;
            item.Left = area.Right + ItemBetweenMargin;
            this.Children.Add(item);
        }

        protected override Type LayerType => typeof(MatchingDragDropItemLayer);
        public override ThemeColor DefaultForeColor
        {
            get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);
            set => base.DefaultForeColor = value;
        }

        /// <summary>
        /// The horizontal gap between drop area and drag item, used in both initial placement and
        /// PositionChildren.
        /// </summary>
        private float ItemBetweenMargin => 16;

        #endregion

        #region Implementation

        /// <summary>
        /// Returns the first child that is a drop area, or null when there are no children or none
        /// matches.
        /// </summary>
        public IMatchingDDDropAreaShape DropArea
        {
            get
            {
                if (Children != null)
                {
                    foreach (IShape shape in Children.AsReadOnly())
                    {
                        IMatchingDDDropAreaShape child = shape as IMatchingDDDropAreaShape;
                        if (child != null)
                        {
                            return child;
                        }
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Same lookup for the first drag-item child.
        /// </summary>
        public IMatchingDDDragItemShape DragItem
        {
            get
            {
                if (Children != null)
                {
                    foreach (IShape shape in Children.AsReadOnly())
                    {
                        IMatchingDDDragItemShape child = shape as IMatchingDDDragItemShape;
                        if (child != null)
                        {
                            return child;
                        }
                    }
                }
                return null;
            }
        }

        public bool Editable
        {
            get => Model.IsEditable;
            // Pushes the flag to both children before storing it, and the timeline visibility
            // follows it. Only true changes the handles here, to the four side handles when a
            // layer exists. False leaves the current handles until CreateLayerInstance builds a
            // layer again.
            set
            {
                var dragItem = DragItem;
                if (dragItem != null)
                {
                    dragItem.Editable = value;
                }

                var dropArea = DropArea;
                if (dropArea != null)
                {
                    dropArea.Editable = value;
                }
                if (value)
                {
                    if (HasLayer)
                    {
                        Layer.SizeHandles = (Handles)(Handles.SideT | Handles.SideR | Handles.SideB | Handles.SideL);
                    }

                }

                Model.IsEditable = value;
                ShowInTimeline = Model.IsEditable;
            }
        }

        public override bool SupportsEmphasisAnimation => false;

        public override string PluralTriggerDescription => Resources.TheMatchingItems;
        protected override string DefaultTypeName => Resources.DefaultNameMatchingItem;

        protected override string DefaultName => Resources.DefaultNameMatchingItem;

        protected override string InteractionTypeId => "Drag and Drop";
        /// <summary>
        /// The row itself cannot be moved; its position changes come through layout, and
        /// OnLocationChanged carries the children along.
        /// </summary>
        public override bool CanMove => false;

        /// <summary>
        /// Children get the row's height only when both exist, so a row missing a half keeps its
        /// single child's height.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (DragItem!=null && DropArea != null)
            {
                DragItem.Height = Height;
                DropArea.Height = Height;
            }
           
        }
        
        /// <summary>
        /// Editing the row edits its drop area's text; the area is selected alone first. Nothing
        /// happens when there is no drop area.
        /// </summary>
        public override void InlineEdit(IUndoGroup undoGroup = null)
        {

            var item = DropArea;
            if (item != null)
            {
                item.SelectOnly(ShapeSelectionReason.InlineEdit);
                item.InlineEdit(undoGroup);
            }
        }
        public override bool CanFormat => false;

        #endregion

        #region Positioning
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
        /// Acts on the third notification: counts 1 and 2 do nothing, and at 3 the children are
        /// repositioned, the parent is told this row moved, and the count returns to 0.
        /// </summary>
        private void CheckResize()
        {
            if (resizecount > 2)
            {
                PositionChildren();

                if (Parent != null)
                    Parent.NotifyChildMoved(this);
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
        /// Places the drag item from the drop area's Right edge, so the item is placed only when a
        /// drop area exists. Heights are not touched here.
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

        /// <summary>
        /// Last height chosen by NotifyTextChanged, starting at the 50-unit default.
        /// </summary>
        float naturalheight = defaultheight;
        const float defaultheight = 50f;
        /// <summary>
        /// The other half is the drop area when the sender is the drag item, and the drag item
        /// otherwise; the method stops if that half is missing. Both fit their text, the other is
        /// raised to at least 50, and the taller wins. For example, sender 30 and other 70 gives 70
        /// for both and for the row; sender 80 and other 40 first lifts other to 50, then sets all
        /// three to 80.
        /// </summary>
        public void NotifyTextChanged(IButtonBaseShape sender)
        {
            IButtonBaseShape other = this.DragItem;
            if (sender == other)
            {
                other = this.DropArea;
            }
            if(other==null)
            {
                return;
            }
            sender.ResizeToFitText();
            other.ResizeToFitText();
            sender.VerticalAlign = VerticalAlign.Middle;
            other.VerticalAlign = VerticalAlign.Middle;
            if(other.Height < defaultheight)
            {
                other.Height = defaultheight;
            }
            if(sender.Height < other.Height)
            {
                sender.Height = other.Height;
            }
            other.Height = sender.Height;
            this.Height = sender.Height;
            naturalheight = this.Height;

        }

        public float NaturalHeight
        {
            get { return naturalheight; }

        }
        #endregion

        #region Text
        protected override string GetTextCore(string text, DrawingTheme drawingTheme)
        {
            return string.Empty;
        }

        #endregion

        #region Timeline

        public int ActualStartTime
        {
            get
            {
                return this.StartTime;
            }
        }

        /// <summary>
        /// Walks up to the topmost ancestor and returns its EndTime, so the row stays visible as
        /// long as the outermost container. For a chain row, group, slide, the slide's EndTime is
        /// returned.
        /// </summary>
        public int ActualEndTime
        {
            get
            {
                int endtime = this.EndTime;
                var parent = this.Parent;

                while (parent != null)
                {
                    endtime = parent.EndTime;
                    parent = parent.Parent;
                }
                return endtime;
            }
        }

        #endregion

        /// <summary>
        /// The row is not published itself; its children publish under their grandparent's key.
        /// </summary>
        public override bool CanPublish => false;

        protected override void AddPlayerEventsCore(Zaldaren.Player.IPlayerService service, Bridgewater.Player.Objects.IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            string target = this.UniqueKey;
            int time = ActualStartTime;
            timeLine.AddAction(time, PlayerUtils.GetShowAction(target));
        }

        private static class SerializationConstants
        {
            internal const string IsEditable = "editable";
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetSimpleValue<bool>(entry, c, SerializationConstants.IsEditable, Model.IsEditable))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The handles depend on the editable flag at the time the layer is created: the four side
        /// handles when editable, plain resize otherwise.
        /// </summary>
        protected override ShapeLayer CreateLayerInstance()
        {

            var layer = base.CreateLayerInstance();
            if (Editable)
            {
                layer.SizeHandles = (Handles)(Handles.SideT | Handles.SideR | Handles.SideB | Handles.SideL);
            }
            else
            {
                layer.SizeHandles = Handles.Resize;
            }

            return layer;
        }

        /// <summary>
        /// Orders rows by Top alone, so rows at equal height compare as 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            var that = obj as IShape;
            if (this.Top > that.Top)
            {
                return 1;
            }
            else if (this.Top < that.Top)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Always reports true; assigned values are discarded.
        /// </summary>
        public bool IncludeInShuffle { get { return true; } set { } }

        /// <summary>
        /// The correct match for this row is its own drag item.
        /// </summary>
        public IShape Match { get { return DragItem; } }

        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }
    }
}
