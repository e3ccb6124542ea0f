using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance
{
    using System.Xml.Linq;

    using Zaldaren.DataModel.Drawing;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// A stroke, or a border that runs around inside a shape's exterior border.
    /// </summary>
    [SchemaAttribute("innerStroke")]
    [ChildElementInfo(typeof(ThemeColorModel))]
    public sealed class InnerStrokeModel : ModelCompositeElement
    {
        #region Properties

        /// <summary>
        /// The indeterminate value for a stroke.
        /// </summary>
        [SchemaAttribute("val")]
        public EnumValue<BoolState> Value { get; set; } = BoolState.Indeterminate;

        /// <summary>
        /// The width, or thickness, of the stroke.
        /// </summary>
        [SchemaAttribute("w")]
        public Int32Value Width { get; set; } = 0;

        /// <summary>
        /// The color of this stroke.
        /// </summary>
        public ThemeColorModel Color
        {
            get => this.GetElement<ThemeColorModel>();
            set => this.SetElement(value);
        }

        #endregion

        #region Methods

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            // Indeterminate means the stroke was never set, so no element is written.
            if (this.Value == BoolState.Indeterminate)
            {
                return null;
            }

            // A stroke set to false is written with its attributes only; its color child is left
            // out, since a stroke that is off needs no color.
            if (this.Value == BoolState.False)
            {
                // Prepare runs here as well, because this path bypasses the base writer that would
                // otherwise call it.
                this.Participant?.Prepare(this, writer);

                var element = new XElement(this.LocalName);

                this.AddAttributesTo(element, writer);

                return element;
            }

            // A stroke set to true is written in full, with attributes and its color child.
            return base.CreateXElement(writer);
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InnerStrokeModel>(deep);

        #endregion
    }
}
