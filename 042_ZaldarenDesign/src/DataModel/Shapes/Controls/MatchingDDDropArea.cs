/*
 * Models the drop-target half of one matching drag-and-drop row. It mirrors the drag item: fixed
 * layout defaults, timing taken from the parent row, and text or size changes reported to that
 * row. Its publish path is built from the grandparent key, so the row's own key is skipped. It
 * publishes as an inline drop-area object with review colors.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Undo;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.Runtime.Serialization;
using BridgewaterColor = Zaldaren.Bridgewater.Common.Drawing.bwColor;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    [Serializable]
    public sealed class MatchingDDDropArea : ButtonBase<MatchingDDDropAreaShapeModel>, IMatchingDDDropAreaShape
    {
        #region Constructor

        public MatchingDDDropArea() : base(new MatchingDDDropAreaShapeModel()) { }
        public MatchingDDDropArea(MatchingDDDropAreaShapeModel model) : base(model) { }
        private MatchingDDDropArea(SerializationInfo info, StreamingContext context) : base(info, context) { }
        #endregion

        #region Constructor implementation
        /// <summary>
        /// Same defaults as the drag item, except that the 20-unit text inset is on the right, the
        /// side that faces the drag item.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Layer.SizeHandles = Handles.Resize;
            ShowInTimeline = false;
            Autofit = UseNewAutofitDefaults ? Zaldaren.DataModel.Enums.Autofit.Text : Zaldaren.DataModel.Enums.Autofit.Inline;
            TextMarginRight = 20;

            Margins.Top = 5;
            Margins.Bottom = 5;
            TextMarginTop = 0;
            TextMarginBottom = 0;
            WrapText = true;
        }

        public override ThemeColor DefaultForeColor
        {
            get => ThemeColor.FromColor(ZaldarenColors.ChoiceForeColor);
            set => base.DefaultForeColor = value;
        }

        protected override bool GetWrapTextCore()
        {
            return true;
        }

        protected override Type LayerType => typeof(MatchingDDDropAreaLayer);

        public override Zaldaren.DataModel.Enums.HorizontalAlign DefaultHorizontalAlign => Zaldaren.DataModel.Enums.HorizontalAlign.Left;

        public override Zaldaren.DataModel.Enums.VerticalAlign DefaultVerticalAlign => Zaldaren.DataModel.Enums.VerticalAlign.Middle;

        #endregion

        #region Implementation

        /// <summary>
        /// Null unless the parent is a matching row; the timing, text and resize members below fall
        /// back or skip in that case.
        /// </summary>
        private IMatchingDragDropItemShape DragDropItem => Parent as IMatchingDragDropItemShape;

        /// <summary>
        /// A row's halves use the row's start time so they show together; a standalone area uses
        /// its own StartTime.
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
        /// Lets the row refit both halves to one shared height after this text changes.
        /// </summary>
        protected override void SetTextCore(string value)
        {
            base.SetTextCore(value);
            if (DragDropItem != null)
                DragDropItem.NotifyTextChanged(this);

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
        /// Adds to the row's resize counter after the base resize.
        /// </summary>
        public override void Resize(Size oldSize, Size newSize)
        {
            base.Resize(oldSize, newSize);
            if (DragDropItem != null)
            {
                DragDropItem.NotifyChildResized();
            }
        }

        protected override bool ExportText => false;

        #endregion

        #region Publish

        /// <summary>
        /// Unlike the drag item, no hover gradient is added; only the inline style, the Resume flag
        /// and review colors are set.
        /// </summary>
        protected override bwStageObject CreateStageObjectInstance(Zaldaren.Player.IPlayerService service, Bridgewater.Player.Objects.bwSlideBase slide)
        {
            var obj = new bwObjDropArea(DrawingTheme)
            {
                Style = eDragDropStyle.Inline,
                Resume = true
            };

            AddReviewColors(obj);

            return obj;
        }

        /// <summary>
        /// A show action is always added at the start time, targeting whatever GetPublishPath
        /// returns.
        /// </summary>
        protected override void AddPlayerEventsCore(Zaldaren.Player.IPlayerService service, Bridgewater.Player.Objects.IPlayerTimeline timeLine, bwStageObject stageObj)
        {
            timeLine.AddAction(ActualStartTime, PlayerUtils.GetShowAction(GetPublishPath()));
        }

        /// <summary>
        /// With a grandparent, the path is the grandparent key plus this key, which skips the row.
        /// For example, a group key G and area key A give the path built from G and A, not from the
        /// row. Without a grandparent, the base path is used.
        /// </summary>
        public override string GetPublishPath()
        {
            return Parent?.Parent != null 
                ? PlayerUtils.BuildPath(Parent.Parent.UniqueKey, UniqueKey) 
                : base.GetPublishPath();
        }

        /// <summary>
        /// Base entries first, then the "editable" key; false when neither matches.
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
        /// Explicit IShape history call forwarded to the base.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }
    }
}
