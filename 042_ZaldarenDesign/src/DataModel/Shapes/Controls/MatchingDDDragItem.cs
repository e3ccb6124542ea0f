/*
 * Models the draggable answer half of one matching drag-and-drop row. When its parent is a
 * matching row, the shape takes its timing from that parent and reports text edits and resizes to
 * it so the row can resize both halves together. For publishing it builds an inline drag object
 * with a two-stop hover gradient and review colors. It addresses itself by a key path that skips
 * the parent row and starts from the grandparent. The editable flag is stored on the model and
 * also read from legacy serialized data.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Undo;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    [Serializable]
    public sealed class MatchingDDDragItem : ButtonBase<MatchingDDDragItemShapeModel>, IMatchingDDDragItemShape
    {
        #region Constructor

        public MatchingDDDragItem() : base(new MatchingDDDragItemShapeModel()) { }
        public MatchingDDDragItem(MatchingDDDragItemShapeModel model) : base(model) { }
        private MatchingDDDragItem(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion

        #region Constructor implementation

        /// <summary>
        /// Sets fixed defaults after the base initializes: resize handles only, hidden from the
        /// timeline, 5-unit outer top and bottom margins, and a 20-unit left text inset. The
        /// autofit mode depends on UseNewAutofitDefaults: Text when it is set, Inline otherwise.
        /// The drop area uses the mirror-image right inset.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Layer.SizeHandles = Handles.Resize;
            ShowInTimeline = false;
            Autofit = UseNewAutofitDefaults ? Zaldaren.DataModel.Enums.Autofit.Text : Zaldaren.DataModel.Enums.Autofit.Inline;
            Margins.Top = 5;
            Margins.Bottom = 5;
            TextMarginTop = 0;
            TextMarginBottom = 0;
            TextMarginLeft = 20;
            WrapText = true;
        }

        /// <summary>
        /// Wrapping is forced on whatever WrapText holds, so fitting text can only grow the height,
        /// never the width.
        /// </summary>
        protected override bool GetWrapTextCore()
        {
            return true;
        }

        public override ThemeColor DefaultForeColor
        {
            get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);
            set => base.DefaultForeColor = value;
        }

        protected override Type LayerType => typeof(MatchingDDDragItemLayer);

        public override Zaldaren.DataModel.Enums.HorizontalAlign DefaultHorizontalAlign => Zaldaren.DataModel.Enums.HorizontalAlign.Left;

        public override Zaldaren.DataModel.Enums.VerticalAlign DefaultVerticalAlign => Zaldaren.DataModel.Enums.VerticalAlign.Middle;

        #endregion

        #region Implementation

        /// <summary>
        /// Null when the shape is not inside a matching row, for example while standing alone; each
        /// caller below checks for that.
        /// </summary>
        private IMatchingDragDropItemShape DragDropItem => Parent as IMatchingDragDropItemShape;

        /// <summary>
        /// Inside a row, both halves share the row's start time so they appear together; otherwise
        /// the shape's own StartTime is used. ActualEndTime follows the same rule.
        /// </summary>
        public int ActualStartTime
        {
            get
            {
                IMatchingDragDropItemShape ddItem = DragDropItem;
                if (ddItem != null)
                {
                    return ddItem.ActualStartTime;
                }
                return StartTime;
            }
        }

        public int ActualEndTime
        {
            get
            {
                IMatchingDragDropItemShape ddItem = DragDropItem;
                if (ddItem != null)
                {
                    return ddItem.ActualEndTime;
                }
                return EndTime;
            }
        }

        /// <summary>
        /// The base stores the text first, so the row sees the new content when it refits both
        /// halves to a common height in NotifyTextChanged.
        /// </summary>
        protected override void SetTextCore(string value)
        {
            base.SetTextCore(value);
            DragDropItem?.NotifyTextChanged(this);
        }

        private static class SerializationConstants
        {
            internal const string IsEditable = "editable";
        }

        public bool Editable
        {
            get => Model.IsEditable;
            set => Model.IsEditable = value;
        }

        public override bool CanFormat => false;

        /// <summary>
        /// Each resize adds to the row's resize counter; the row repositions its children only
        /// every third notification.
        /// </summary>
        public override void Resize(Size oldSize, Size newSize)
        {
            base.Resize(oldSize, newSize);
            DragDropItem?.NotifyChildResized();
        }

        protected override bool ExportText => false;

        #endregion

        #region Publish

        /// <summary>
        /// The hover fill is a gradient from DragItemHover1 at stop 0 to DragItemHover2 at stop
        /// 100, both taken from the theme colors.
        /// </summary>
        protected override bwStageObject CreateStageObjectInstance(Zaldaren.Player.IPlayerService service, Bridgewater.Player.Objects.bwSlideBase slide)
        {
            bwObjDragItem bwObject = new bwObjDragItem(DrawingTheme) { Resume = true };
            PlayerColors playerColors = new PlayerColors(ThemeColors);
            bwFill fillActive = new bwFill();
            fillActive.AddColorStop(playerColors.DragItemHover1, 0);
            fillActive.AddColorStop(playerColors.DragItemHover2, 100);
            bwObject.AddColor("hover", fillActive);
            AddReviewColors(bwObject);
            bwObject.Style = eDragDropStyle.Inline;
            return bwObject;
        }

        protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
        {
            var data = base.CreateStageObjectDataInstance(e);
            // The hotlink id is cleared so the published item carries no link of its own.
            data.HotlinkId = string.Empty;
            return data;
        }

        /// <summary>
        /// Inside a matching row, the key is the slide key, then the ancestors from the outermost
        /// down, skipping the row itself, then this key, joined with dots. Each ancestor is
        /// inserted at the same position, so outer ones end up first. With row R inside group G1,
        /// which is inside G2, on slide S: "S." becomes "S.G1." and then "S.G2.G1."; appending key
        /// K gives "S.G2.G1.K". Outside a row, the base key is used.
        /// </summary>
        public override string GetAbsoluteKey(object context)
        {
            if (Parent is IMatchingDragDropItemShape)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append(Slide.GetAbsoluteKey(context));
                builder.Append(".");
                if (HasParent)
                {
                    int parentPos = builder.Length;
                    IShape p = Parent;
                    if (p is IMatchingDragDropItemShape)
                    {
                        p = p.Parent;
                    }
                    while (p != null)
                    {
                        builder.Insert(parentPos, ".");
                        builder.Insert(parentPos, p.UniqueKey);
                        p = p.Parent;
                    }
                }
                builder.Append(UniqueKey);
                return builder.ToString();
            }
            return base.GetAbsoluteKey(context);
        }

        /// <summary>
        /// The show action targets the grandparent key plus this key, at the row's start time. When
        /// there is no grandparent, no show action is added at all.
        /// </summary>
        protected override void AddPlayerEventsCore(Zaldaren.Player.IPlayerService service, Bridgewater.Player.Objects.IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            if (Parent != null && Parent.Parent != null)
            {
                string target = PlayerUtils.BuildPath(Parent.Parent.UniqueKey, UniqueKey);
                int time = ActualStartTime;
                timeLine.AddAction(time, PlayerUtils.GetShowAction(target));
            }
        }

        /// <summary>
        /// Base entries are tried first; then the entry is tried against the "editable" key. False
        /// means neither matched.
        /// </summary>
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

        #endregion

        /// <summary>
        /// Explicit IShape implementation that forwards straight to the base history call.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }
    }
}
