using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.Shadow
{
    using System.Linq;
    using System.Xml.Linq;

    using Zaldaren.DataModel.Drawing;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// A shadow, or a representation of an object's outline cast onto a surface on which light is shining.
    /// </summary>
    [ChildElementInfo(typeof(ThemeColorModel))]
    [ChildElementInfo(typeof(ShadowPresetModel))]
    [SchemaAttribute("shdw")]
    public sealed class ShadowModel : ModelCompositeElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the color of this shadow.
        /// </summary>
        public ThemeColorModel Color
        {
            // Color and Preset are child elements; the four float attributes below use
            // float.MinValue as their "not set" value.
            get => this.GetElement<ThemeColorModel>();
            set => this.SetElement(value);
        }

        /// <summary>
        /// Gets and sets the preset values of this shadow.
        /// </summary>
        public ShadowPresetModel Preset
        {
            // The preset is its own child element, holding the preset value and its mode.
            get => this.GetElement<ShadowPresetModel>();
            set => this.SetElement(value);
        }

        /// <summary>
        /// Gets and sets the size of the shadow.
        /// </summary>
        [SchemaAttribute("sz")]
        public SingleValue Size { get; set; } = float.MinValue;

        /// <summary>
        /// Gets and sets the blur of the shadow.
        /// </summary>
        [SchemaAttribute("blur")]
        public SingleValue Blur { get; set; } = float.MinValue;

        /// <summary>
        /// Gets and sets the angle of the shadow's offset from the point of reference.
        /// </summary>
        [SchemaAttribute("angle")]
        public SingleValue Angle { get; set; } = float.MinValue;

        /// <summary>
        /// Gets and sets the distance of the shadow from the reference point.
        /// </summary>
        [SchemaAttribute("dist")]
        public SingleValue Distance { get; set; } = float.MinValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShadowModel" /> class.
        /// </summary>
        public ShadowModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShadowModel" /> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public ShadowModel(XElement element) : base(element)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<ShadowModel>(deep);

        #endregion
    }
}
