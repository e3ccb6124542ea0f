namespace Zaldaren.DataModel.Design.Appearance
{
    using System.Xml.Linq;

    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Package;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// A three-dimensional rotation of a shape around the X, Y, and Z axis.
    /// </summary>
    [SchemaAttribute("rot3d")]
    public sealed class Rotation3DModel : ModelLeafElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the X-axis of this instance.
        /// </summary>
        [SchemaAttribute("x")]
        public SingleValue XAxis { get; set; } = 0f;

        /// <summary>
        /// Gets and sets the Y-axis of this instance.
        /// </summary>
        [SchemaAttribute("y")]
        public SingleValue YAxis { get; set; } = 0f;

        /// <summary>
        /// Gets and sets the Z-axis of this instance.
        /// </summary>
        [SchemaAttribute("z")]
        public SingleValue ZAxis { get; set; } = 0f;

        /// <summary>
        /// Gets and sets the perspective value of the rotation.
        /// </summary>
        [SchemaAttribute("pers")]
        public SingleValue Perspective { get; set; } = 0f;

        /// <summary>
        /// Gets and sets a value indicating whether text is rotating with the object.
        /// </summary>
        [SchemaAttribute("flat")]
        public BooleanValue KeepTextFlat { get; set; } = false;

        /// <summary>
        /// Gets and sets the ground distance of the rotation.
        /// </summary>
        [SchemaAttribute("dist")]
        public SingleValue GroundDistance { get; set; } = 0f;


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Rotation3DModel" /> class.
        /// </summary>
        public Rotation3DModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rotation3DModel" /> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public Rotation3DModel(XElement element) : base(element)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<Rotation3DModel>(deep);

        #endregion
    }
}
