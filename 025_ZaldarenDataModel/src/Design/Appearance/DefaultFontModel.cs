using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance
{
    using System.Drawing;
    using System.Xml.Linq;

    using Zaldaren.DataModel.Drawing;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Package;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// The visual default font, used to emphasize specific words or parts of text within a shape.
    /// </summary>
    [SchemaAttribute("defaultFont")]
    [ChildElementInfo(typeof(ThemeColorModel))]
    public sealed class DefaultFontModel : ModelCompositeElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the name of the default font.
        /// </summary>
        [SchemaAttribute("name")]
        public StringValue Name { get; set; } = string.Empty;

        /// <summary>
        /// Gets and sets the size of the default font.
        /// </summary>
        [SchemaAttribute("sz")]
        public SingleValue Size { get; set; } = 0f;

        /// <summary>
        /// Gets and sets the color of the default font.
        /// </summary>
        public ThemeColorModel Color
        {
            get => this.GetElement<ThemeColorModel>();
            set => this.SetElement(value);
        }

        /// <summary>
        /// Gets and sets the style of the default font.
        /// </summary>
        [SchemaAttribute("style")]
        public EnumValue<FontStyle> Style { get; set; } = (FontStyle)(-1);

        /// <summary>
        /// Gets and sets the text style of the default font.
        /// </summary>
        [SchemaAttribute("tsKey")]
        public StringValue TextStyle { get; set; } = string.Empty;

        /// <summary>
        /// Gets and sets the capitalization type of the default font.
        /// </summary>
        [SchemaAttribute("cap")]
        public EnumValue<CapitalizationType> CapitalizationType { get; set; } = Enums.CapitalizationType.NotSet;

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the specified attribute can be added.
        /// </summary>
        /// <param name="attr">The attribute.</param>
        /// <param name="writer">The writer.</param>
        /// <returns><see langword="true"/> if the specified attribute can be added; otherwise, <see langword="false"/>.</returns>
        internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            // Each case matches the property's own name, so renaming a property through nameof
            // keeps the switch in step; a returned false leaves that attribute out of the XML.
            switch (attr.Property.PropertyName)
            {
                case nameof(this.Name):
                    // An empty name is the default, so a font with no name writes no "name"
                    // attribute.
                    return !string.IsNullOrEmpty(this.Name);                   

                case nameof(this.Size):
                    // Zero is the default size, and negative sizes are left out as well, so only a
                    // positive size is written.
                    return this.Size > 0;

                case nameof(this.Color):
                    // Color is a child element, not an attribute; this case only matters if the
                    // writer offers it as an attribute entry.
                    return !this.Color.IsEmpty;

                case nameof(this.Style):
                   // The default style is -1, below any FontStyle flag, so only a style set to
                   // zero or more is written; zero (Regular) still counts as set.
                   return (int)this.Style.Value >= 0;

                case nameof(this.TextStyle):
                    return !string.IsNullOrEmpty(TextStyle);

                case nameof(this.CapitalizationType):
                    // NotSet marks an unset capitalization, which is left out of the XML.
                    return this.CapitalizationType != Enums.CapitalizationType.NotSet;

                default:
                    return base.CanAddAttribute(attr, writer);
            }
        }

        /// <summary>
        /// Determines whether a child element can be added.
        /// </summary>
        /// <param name="childElement">The child element.</param>
        /// <param name="writer">The writer.</param>
        /// <returns><c>true</c> if the specified child element can be added; otherwise, <c>false</c>.</returns>
        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
        {
            if (childElement is ThemeColorModel model)
            {
                // An empty theme color is left out, so an unset color writes no child element.
                return !model.IsEmpty;
            }

            return base.CanAddChildContent(childElement, writer);
        }

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            var element = base.CreateXElement(writer);

            // When every attribute and child was filtered out, the font carries only defaults, and
            // null lets the parent omit the element entirely.
            if (!element.HasAttributes && !element.HasElements)
            {
                return null;
            }

            return element;
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<DefaultFontModel>(deep);

        #endregion
    }
}
