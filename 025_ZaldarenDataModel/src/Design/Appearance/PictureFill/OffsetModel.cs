namespace Zaldaren.DataModel.Design.Appearance.PictureFill
{
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Package;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// The part of the background picture to use in the background fill.
    /// </summary>
    [SchemaAttribute("offset")]
    public sealed class OffsetModel : ModelLeafElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the left edge of the background picture.
        /// </summary>
        [SchemaAttribute("l")]
        public SingleValue Left { get; set; } = float.MaxValue;

        /// <summary>
        /// Gets and sets the top edge of the background picture.
        /// </summary>
        [SchemaAttribute("t")]
        public SingleValue Top { get; set; } = float.MaxValue;

        /// <summary>
        /// Gets and sets the right edge of the background picture.
        /// </summary>
        [SchemaAttribute("r")]
        public SingleValue Right { get; set; } = float.MaxValue;

        /// <summary>
        /// Gets and sets the bottom edge of the background picture.
        /// </summary>
        [SchemaAttribute("b")]
        public SingleValue Bottom { get; set; } = float.MaxValue;

        #endregion

        /// <summary>
        /// Determines whether the specified attribute can be added.
        /// </summary>
        /// <param name="attr">The attribute.</param>
        /// <param name="writer">The writer.</param>
        /// <returns><see langword="true"/> if the specified attribute can be added; otherwise, <see langword="false"/>.</returns>
        internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            // Each edge is checked on its own, so an offset that sets only Left writes only the
            // "l" attribute.
            switch (attr.Property.PropertyName)
            {
                case nameof(this.Left):
                    // float.MaxValue marks an unset edge, leaving 0 and negative values free to be
                    // written as real offsets.
                    return this.Left != float.MaxValue;

                case nameof(this.Top):
                    return this.Top != float.MaxValue;

                case nameof(this.Right):
                    return this.Right != float.MaxValue;

                case nameof(this.Bottom):
                    return this.Bottom != float.MaxValue;


                default:
                    return base.CanAddAttribute(attr, writer);
            }
        }

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<OffsetModel>(deep);

        #endregion
    }
}
