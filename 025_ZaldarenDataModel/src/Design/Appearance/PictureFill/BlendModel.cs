using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.PictureFill
{
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Package;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// A blend of background color applied to the background picture.
    /// </summary>
    [ChildElementInfo(typeof(ThemeColorModel))]
    [SchemaAttribute("blend")]
    public sealed class BlendModel : ModelCompositeElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the blend color.
        /// </summary>
        public ThemeColorModel Color
        {
            // The blend color is written as a child element whatever the mode; only the mode
            // attribute is filtered.
            get => this.GetElement<ThemeColorModel>();
            set => this.SetElement(value);
        }

        /// <summary>
        /// The blend mode.
        /// </summary>
        [SchemaAttribute("mode")]
        public EnumValue<BlendMode> Mode { get; set; } = BlendMode.Default;

        #endregion

        /// <summary>
        /// Determines whether the specified attribute can be added.
        /// </summary>
        /// <param name="attr">The attribute.</param>
        /// <param name="writer">The writer.</param>
        /// <returns><see langword="true"/> if the specified attribute can be added; otherwise, <see langword="false"/>.</returns>
        internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            // Returning false leaves the attribute out, so the XML carries only settings that
            // differ from their defaults.
            switch (attr.Property.PropertyName)
            {
                case nameof(this.Mode):
                    // BlendMode.Default matches PictureFillModel.Defaults.Picture.Blend.Mode; if
                    // one changes, the other must change with it.
                    return this.Mode != BlendMode.Default;

                default:
                    return base.CanAddAttribute(attr, writer);
            }
        }

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<BlendModel>(deep);

        #endregion
    }
}
