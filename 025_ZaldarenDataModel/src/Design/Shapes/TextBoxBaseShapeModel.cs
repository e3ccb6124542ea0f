/*
 * Base for shapes that carry text: it registers six child element types, exposes them as typed
 * properties over the composite's child lookup, and adds alignment, wrapping, shadow and direction
 * attributes. While the model is written, each attribute passes through CanAddAttribute, which
 * drops the margin calculation type whenever it holds Renderer. A sealed margins model, built
 * empty or from an XML element, backs the optional Margins child.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    /// <summary>
    /// Each ChildElementInfo entry registers a child type this composite may hold; the properties
    /// below get and replace those children by type.
    /// </summary>
    [ChildElementInfo(typeof(TextMarginsModel))]
    [ChildElementInfo(typeof(TextBoundsModel))]
    [ChildElementInfo(typeof(TextResizeModel))]
    [ChildElementInfo(typeof(ParagraphsModel))]
    [ChildElementInfo(typeof(TextBoxMarginsModel))]
    [ChildElementInfo(typeof(TextBoxBasePlainTextModel))]
    public abstract class TextBoxBaseShapeModel : ShapeModel
    {
        /// <summary>
        /// Children without NotRequired, like this one, are read with GetElement; the two
        /// NotRequired children below use FindElement instead.
        /// </summary>
        public TextMarginsModel TextMargins
        {
            get
            {
                return this.GetElement<TextMarginsModel>();
            }
            set
            {
                this.SetElement<TextMarginsModel>(value);
            }
        }

        public TextBoundsModel TextBounds
        {
            get
            {
                return this.GetElement<TextBoundsModel>();
            }
            set
            {
                this.SetElement<TextBoundsModel>(value);
            }
        }

        public TextResizeModel TextResize
        {
            get
            {
                return this.GetElement<TextResizeModel>();
            }
            set
            {
                this.SetElement<TextResizeModel>(value);
            }
        }


        /// <summary>
        /// Read with FindElement and marked NotRequired, so this child may be absent from a shape.
        /// </summary>
        [NotRequired]
        public TextBoxMarginsModel Margins
        {
            get
            {
                return this.FindElement<TextBoxMarginsModel>();
            }
            set
            {
                this.SetElement<TextBoxMarginsModel>(value);
            }
        }

        public ParagraphsModel Paragraphs
        {
            get
            {
                return this.GetElement<ParagraphsModel>();
            }
            set
            {
                this.SetElement<ParagraphsModel>(value);
            }
        }

        /// <summary>
        /// Optional like Margins: read with FindElement and marked NotRequired.
        /// </summary>
        [NotRequired]
        public TextBoxBasePlainTextModel PlainText
        {
            get
            {
                return this.FindElement<TextBoxBasePlainTextModel>();
            }
            set
            {
                this.SetElement<TextBoxBasePlainTextModel>(value);
            }
        }

        /// <summary>
        /// Filters attributes by property name during writing; returning false keeps an attribute
        /// out of the output, and every other attribute falls through to the base rule.
        /// </summary>
        internal override bool CanAddAttribute(DataModel.Package.ElementPropertyCollection<SimpleTypes.SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            // Example: at Renderer this returns false and the attribute is omitted; any other
            // value returns true and is written without consulting the base check.
            if (attr.Property.PropertyName == "MarginCalculationType")
            {
                // don't write this attribute if it is set to the renderer margin calculation type
                return ((DataModel.Enums.MarginCalculationType)(this.MarginCalculationType) != Enums.MarginCalculationType.Renderer);
            }

            return base.CanAddAttribute(attr, writer);
        }

        [SchemaAttribute("autoFit")]
        public SimpleTypes.EnumValue<Enums.Autofit> Autofit { get; set; } = Enums.Autofit.Default;

        /// <summary>
        /// TextShadow, WrapText and ScrollOnOverflow are three-state and start at Indeterminate
        /// rather than true or false.
        /// </summary>
        [SchemaAttribute("shdw")]
        public SimpleTypes.EnumValue<Enums.BoolState> TextShadow { get; set; } = Enums.BoolState.Indeterminate;

        [SchemaAttribute("wrap")]
        public SimpleTypes.EnumValue<Enums.BoolState> WrapText { get; set; } = Enums.BoolState.Indeterminate;

        [SchemaAttribute("scrollOverflow")]
        public SimpleTypes.EnumValue<Enums.BoolState> ScrollOnOverflow { get; set; } = Enums.BoolState.Indeterminate;

        [SchemaAttribute("rtl")]
        public SimpleTypes.BooleanValue RightToLeft { get; set; } = false;

        [SchemaAttribute("defHorzAlign")]
        public SimpleTypes.EnumValue<Enums.HorizontalAlign> DefaultHorizontalAlign { get; set; } = Enums.HorizontalAlign.Left;

        /// <summary>
        /// Starts NotSet, unlike DefaultHorizontalAlign above, which starts at Left.
        /// </summary>
        [SchemaAttribute("horzAlign")]
        public SimpleTypes.EnumValue<Enums.HorizontalAlign> HorizontalAlign { get; set; } = Enums.HorizontalAlign.NotSet;

        [SchemaAttribute("vertAlign")]
        public SimpleTypes.EnumValue<Enums.VerticalAlign> VerticalAlign { get; set; } = Enums.VerticalAlign.NotSet;

        [SchemaAttribute("textDir")]
        public SimpleTypes.EnumValue<Enums.TextDirection> TextDirection { get; set; } = Enums.TextDirection.NotSet;

        /// <summary>
        /// Renderer is both the starting value and the value CanAddAttribute suppresses, so a newly
        /// created shape omits this attribute when written.
        /// </summary>
        [SchemaAttribute("margCalcType")]
        public SimpleTypes.EnumValue<Enums.MarginCalculationType> MarginCalculationType { get; set; } = Enums.MarginCalculationType.Renderer;
    }


    [SchemaAttribute("margins")]
    public sealed class TextBoxMarginsModel : DataModel.Drawing.MarginsModel
    {
        public TextBoxMarginsModel()
            : base()
        {
        }

        /// <summary>
        /// Builds the margins from an existing XML element by handing it to the base margins model.
        /// </summary>
        public TextBoxMarginsModel(System.Xml.Linq.XElement element)
            : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<TextBoxMarginsModel>(deep);
        }
    }
}
