using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance
{
    using System.Xml.Linq;

    using Zaldaren.DataModel.Drawing;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// A glow, or an effect that produces a border consisting of colour and varying levels of transparency which outlines the object.
    /// </summary>
    [SchemaAttribute("glow")]
    [ChildElementInfo(typeof(ThemeColorModel))]
    public sealed class GlowModel : ModelCompositeElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the type of this effect.
        /// </summary>
        [SchemaAttribute("type")]
        public EnumValue<GlowType> Type { get; set; } = GlowType.Default;

        /// <summary>
        /// Gets and sets the spread of the effect.
        /// </summary>
        [SchemaAttribute("spread")]
        public Int32Value Spread { get; set; } = 0;

        /// <summary>
        /// The color of the border that the glow directly outlines.
        /// </summary>
        public ThemeColorModel Color
        {
            // The glow's color is stored as its single ThemeColorModel child, not as an attribute.
            get => this.GetElement<ThemeColorModel>();
            set => this.SetElement(value);
        }

        #endregion

        #region Methods

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            // Type alone decides whether the glow is written: at GlowType.Default the whole
            // element, spread and color included, is dropped even if those were changed.
            if (this.Type != GlowType.Default)
            {
                return base.CreateXElement(writer);
            }

            return null;
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<GlowModel>(deep);

        #endregion
    }
}
