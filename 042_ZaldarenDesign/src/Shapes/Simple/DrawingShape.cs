/*
 * Abstract base for basic drawing shapes built on the text box. It sets the shape's defaults:
 * basic size, an accent quick style, middle vertical alignment, centred horizontal alignment, text
 * wrapping, no autofit and a plain name. It also links the shape to DrawingShapeLayer and to a
 * bwVectorShape stage object. Its own state is one optional horizontal-alignment override. The
 * override is filled when painter state is applied without text and read by
 * DefaultHorizontalAlign. It is carried through copying, XML and binary serialization.
 */
using Zaldaren.Collections;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Ai;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Resources = Zaldaren.Design.Properties.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;

namespace Zaldaren.Design.Shapes.Simple
{
    [Serializable]
    public abstract class DrawingShape : TextBox, IDrawingShape
    {
        /// <summary>
        /// Null means no override, in which case DefaultHorizontalAlign reports Center.
        /// </summary>
        private HorizontalAlign? defHorzOvr;
        protected abstract override XName XName { get; }

        /// <summary>
        /// Gets whether the control can be deleted if its text field is empty
        /// </summary>
        public override bool DeleteIfEmpty
        {
            get { return false; }
        }

        public override Size DefaultSize => new Size(ShapeDefaults.BasicWidth, ShapeDefaults.BasicHeight);

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override IMargins GetExportMargins(RectangleF bounds)
        {
            return Zaldaren.Margins.Empty;
        }
        protected override bool AddPlaceholderOnDelete => false;

        protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
        {
            var appearance = base.CreateDefaultShapeAppearanceInstance(key);
            // The quick style set is loaded on each call, and every new default appearance gets
            // the colored-fill accent 1 style.
            var quickStyles = QuickStyles.Load();
            appearance.QuickStyle = quickStyles[QuickStyles.ColoredFillAccent1];
            return appearance;
        }

        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return new[] { "DrawingShape" };
        }

        public override void Reset()
        {
            // Resetting only reapplies the default appearance; text and layout are left as they
            // are.
            this.SetDefaultShapeAppearance();
        }

        /// <summary>
        /// The getter always reports Middle whatever was assigned; assignments only reach the base
        /// property.
        /// </summary>
        public override VerticalAlign DefaultVerticalAlign { get => VerticalAlign.Middle; set => base.DefaultVerticalAlign = value; }
        public override HorizontalAlign DefaultHorizontalAlign
        {
            // The setter writes to the base property, not to the override, so only SetPainterState
            // or deserialization change what this getter returns.
            get { return this.defHorzOvr ?? HorizontalAlign.Center; }
            set { base.DefaultHorizontalAlign = value; }
        }
        public override bool SupportsEntranceAnimationByFirstLevel
        {
            // Animation by first level is offered only when the shape has plain text and the base
            // supports first-level animation; the exit property below uses the same rule.
            get { return !string.IsNullOrEmpty(this.PlainText) && this.SupportsFirstLevelAnimation; }
        }

        public override bool SupportsExitAnimationByFirstLevel
        {
            get { return !string.IsNullOrEmpty(this.PlainText) && this.SupportsFirstLevelAnimation; }
        }

        public override bool ImmediateEdit
        {
            get { return false; }
        }
        protected override Autofit LegacyDefaultAutofit => Autofit.None;

        protected internal override Type GetGroupType()
        {
            return typeof(DrawingShape);
        }

        public override void SetPainterState(IShape shape, string rtf, bool includeText)
        {
            // Painting without text copies only the horizontal alignment of a text-box source and
            // skips the base painter; a source that is not a text box leaves the override as it
            // was.
            if (!includeText)
            {
                if (shape is ITextBoxBase textBox)
                {
                    this.defHorzOvr = textBox.DefaultHorizontalAlign;
                }

                return;
            }

            base.SetPainterState(shape, rtf, includeText);
        }

        public override bool DefaultWrapText
        {
            get { return true; }
        }
        public override void Initialize(ISlideBase slide)
        {
            // Base initialization runs first; then the name and size flag are set and the
            // appearance is reset before the shape is centred and selected.
            base.Initialize(slide);
            this.name = this.DefaultTypeName;
            this.UserDefinedSize = true;
            this.Reset();
            this.Center();
            this.SelectOnly(ShapeSelectionReason.Added);
        }
        public override string PluralTriggerDescription
        {
            get { return Properties.Resources.TheShapes; }
        }
        protected override string DefaultTypeName
        {
            get { return Properties.Resources.BasicShape; }
        }

        protected DrawingShape()
        {
        }

        protected DrawingShape(DrawingShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.defHorzOvr = other.defHorzOvr;
        }

        public override string Name
        {
            get { return base.Name; }
            set
            {
                // The layer is invalidated only on a real name change.
                if (this.Name != value)
                {
                    base.Name = value;
                    this.Layer.Invalidate();
                }
            }
        }

        protected override Type LayerType => typeof(DrawingShapeLayer);

        protected override void InitializeStageObject(InitializeStageObjectArgs args)
        {
            base.InitializeStageObject(args);
            // Accessibility is assigned only to stage objects that support it.
            if (args.StageObject is bwIAccessibility it)
            {
                AssignAccessibility(it);
            }
        }

        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slideObj)
        {
            // The vector shape gets the slide's drawing theme after this shape applies its own
            // overrides.
            return new bwVectorShape(this.OverrideDrawingTheme(slideObj.DrawingTheme));
        }

        protected DrawingShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        protected DrawingShape(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);
            // The attribute is written only when an override exists; ReadXElement treats a missing
            // attribute as no override.
            if (this.defHorzOvr.HasValue)
            {
                element.Add(EnumValue.ToXAttribute("defHorzOvr", this.defHorzOvr.Value));
            }
            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            this.defHorzOvr = xelement.HasAttribute("defHorzOvr") ?
                xelement.Attribute<HorizontalAlign>("defHorzOvr") :
                null;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // When no override exists, null is stored under this key, and SetObjectData's null
            // check then leaves the field unchanged.
            info.AddValue("defHorzOvr", this.defHorzOvr);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            object value;
            // The entry is first offered to the base; a non-null value under this key is then
            // taken as the override.
            if ((value = Serialization.GetValue(entry, "defHorzOvr")) != null)
            {
                this.defHorzOvr = (HorizontalAlign?)value;
                return true;
            }

            return false;
        }
    }
}
