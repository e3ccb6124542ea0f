using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.Solid
{
    using System.Xml.Linq;

    using Zaldaren.DataModel.Drawing;

    /// <summary>
    /// A structure appearance consisting of solid background and border colors.
    /// </summary>
    [ChildElementInfo(typeof(ThemeColorModel))]
    public class SolidModel : ModelCompositeElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the background color of the shape.
        /// </summary>
        public ThemeColorModel Color
        {
            // SolidFillModel and SolidLineModel both inherit this color, which is stored as a
            // ThemeColorModel child element; the XML element name comes from the subclass.
            get => this.GetElement<ThemeColorModel>();
            set => this.SetElement(value);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidModel" /> class.
        /// </summary>
        public SolidModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidModel" /> class.
        /// </summary>
        /// <param name="element">The element.</param>
        protected SolidModel(XElement element) : base(element)
        {
        }

        #endregion
    }
}
