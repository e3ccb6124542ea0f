/*
 * Generic base for drawn vector shapes that also carry text, built on TextBox. It fixes text
 * defaults: vertical middle, horizontal center unless the model holds an override, wrapping on,
 * and no legacy autofit. It also sets a basic default size and a quick-style default appearance.
 * On creation it resets the appearance, centers the shape and selects it. For playback it creates
 * a bwVectorShape stage object and attaches accessibility. Legacy binary data adds one key, the
 * horizontal alignment override.
 */
namespace Zaldaren.Design.DataModel.Shapes.Simple
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Zaldaren.Bridgewater.Player;
    using Zaldaren.Bridgewater.Player.Accessibility;
    using Zaldaren.Bridgewater.Player.Objects;
    using Zaldaren.Bridgewater.Player.Objects.StageObjects;
    using Zaldaren.Configuration;
    using Zaldaren.DataModel.Design.Shapes.Simple;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Model;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Timeline;

    [Serializable]
    public abstract class DrawingShape<TModel> : TextBox<TModel>, IDrawingShape where TModel : DrawingShapeModel, new()
    {
        protected DrawingShape(TModel model)
            : base(model)
        {
        }

        protected DrawingShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Returns false, so the shape is kept even when it has no text.
        /// </summary>
        public override bool DeleteIfEmpty
        {
            get { return false; }
        }

        public override Size DefaultSize
        {
            get { return new Size(ShapeDefaults.BasicWidth, ShapeDefaults.BasicHeight); }
        }

        public override ShapeGroup ShapeGroup
        {
            get { return ShapeGroup.Shape; }
        }

        /// <summary>
        /// Export uses no margins, whatever bounds are given.
        /// </summary>
        public override IMargins GetExportMargins(RectangleF bounds)
        {
            return Margins.Empty;
        }

        protected override bool AddPlaceholderOnDelete
        {
            get { return false; }
        }

        /// <summary>
        /// Starts from the base instance and replaces only its QuickStyle with the
        /// ColoredFillAccent1 entry of the loaded quick styles; the key only goes to the base.
        /// </summary>
        protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
        {
            var appearance = base.CreateDefaultShapeAppearanceInstance(key);

            var styles = QuickStyles.Load();
            appearance.QuickStyle = styles[QuickStyles.ColoredFillAccent1];
            return appearance;
        }

        /// <summary>
        /// A single key, "DrawingShape", is shared by every subclass that does not override this.
        /// </summary>
        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return new object[] { "DrawingShape" };
        }

        /// <summary>
        /// Reset here only reapplies the default appearance; it does not touch text, size or
        /// position.
        /// </summary>
        public override void Reset()
        {
            SetDefaultShapeAppearance();
        }

        /// <summary>
        /// The getter returns Middle no matter what the setter stored in the base.
        /// </summary>
        public override VerticalAlign DefaultVerticalAlign
        {
            get { return VerticalAlign.Middle; }
            set { base.DefaultVerticalAlign = value; }
        }

        /// <summary>
        /// A value in the model's nullable override wins; otherwise the result is Center. For
        /// example, after SetPainterState copies from a left-aligned text box, this returns Left.
        /// The setter writes to the base and not to the override.
        /// </summary>
        public override HorizontalAlign DefaultHorizontalAlign
        {
            get { return Model.DefaultHorizontalAlignOverride != null && Model.DefaultHorizontalAlignOverride.HasValue ? (HorizontalAlign)Model.DefaultHorizontalAlignOverride : HorizontalAlign.Center; }
            set { base.DefaultHorizontalAlign = value; }
        }

        /// <summary>
        /// First-level entrance animation needs non-empty plain text and base support; a shape with
        /// no text never qualifies.
        /// </summary>
        public override bool SupportsEntranceAnimationByFirstLevel
        {
            get { return !string.IsNullOrEmpty(PlainText) && SupportsFirstLevelAnimation; }
        }

        public override bool SupportsExitAnimationByFirstLevel
        {
            get { return !string.IsNullOrEmpty(PlainText) && SupportsFirstLevelAnimation; }
        }

        public override bool ImmediateEdit
        {
            get { return false; }
        }

        protected override Autofit LegacyDefaultAutofit
        {
            get { return Autofit.None; }
        }

        /// <summary>
        /// Grouping uses the Zaldaren.Design.Shapes.Simple.DrawingShape type, not this generic one.
        /// </summary>
        protected internal override Type GetGroupType()
        {
            return typeof(Zaldaren.Design.Shapes.Simple.DrawingShape);
        }

        /// <summary>
        /// Without text, only the source's horizontal alignment is copied into the override, and
        /// only if the source is an ITextBoxBase; any other source changes nothing. With text, the
        /// base handles the whole copy.
        /// </summary>
        public override void SetPainterState(IShape shape, string rtf, bool includeText)
        {
            if (!includeText)
            {
                if (shape is ITextBoxBase tb)
                {
                    Model.DefaultHorizontalAlignOverride = tb.DefaultHorizontalAlign;
                }
            }
            else
            {
                base.SetPainterState(shape, rtf, includeText);
            }
        }

        public override bool DefaultWrapText
        {
            get { return true; }
        }

        /// <summary>
        /// Order: base setup, name, user-defined size flag, default appearance through Reset, then
        /// centering, then selection with the Added reason.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
            UserDefinedSize = true;
            Reset();
            Center();
            SelectOnly(ShapeSelectionReason.Added);
        }

        public override string PluralTriggerDescription
        {
            get { return Properties.Resources.TheShapes; }
        }

        protected override string DefaultTypeName
        {
            get
            {
                return Properties.Resources.BasicShape;
            }
        }

        /// <summary>
        /// The setter acts only when the name really changes; it then invalidates the layer, so
        /// setting the same name does no work.
        /// </summary>
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                if (Name != value)
                {
                    base.Name = value;
                    Layer.Invalidate();
                }
            }
        }

        protected override Type LayerType
        {
            get { return typeof(DrawingShapeLayer); }
        }

        /// <summary>
        /// Accessibility is assigned only when the stage object built by the base implements
        /// bwIAccessibility.
        /// </summary>
        protected override void InitializeStageObject(bwStageObject stageobj, RectangleF bounds, Zaldaren.Player.IPlayerService service, bwSlideBase slide)
        {
            base.InitializeStageObject(stageobj, bounds, service, slide);
            if (stageobj is bwIAccessibility bwAccessibility)
            {
                AssignAccessibility(bwAccessibility);
            }
        }

        /// <summary>
        /// The playback object is a bwVectorShape, using the slide's drawing theme after
        /// OverrideDrawingTheme has processed it.
        /// </summary>
        protected override bwStageObject CreateStageObjectInstance(Zaldaren.Player.IPlayerService service, bwSlideBase slideObj)
        {
            return new bwVectorShape(OverrideDrawingTheme(slideObj.DrawingTheme));
        }

        /// <summary>
        /// The base gets the first chance at each entry. A non-null value under the horizontal
        /// override key is cast to HorizontalAlign? and stored. False means neither this class nor
        /// the base took the entry.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            var oldHorzOverride = Serialization.GetValue(entry, SerializationConstants.DefaultHorizontalOverride);
            if (oldHorzOverride != null)
            {
                Model.DefaultHorizontalAlignOverride = (HorizontalAlign?)oldHorzOverride;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Explicit IShape member that forwards to the class's own AddHistory.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            AddHistory(actionName);
        }

        /// <summary>
        /// These strings are the keys in old binary streams; changing them would stop that data
        /// from being read into the model.
        /// </summary>
        private static class SerializationConstants
        {
            public const string DefaultHorizontalOverride = "defHorzOvr";
        }
    }
}
