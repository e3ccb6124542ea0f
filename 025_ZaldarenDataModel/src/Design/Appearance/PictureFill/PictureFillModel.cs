using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.PictureFill
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using System.Xml.Linq;

    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Package;
    using Zaldaren.DataModel.SimpleTypes;

    /// <summary>
    /// The visual picture fill, or the background picture, of a shape.
    /// </summary>
    [SchemaAttribute("picFill")]
    [ChildElementInfo(typeof(OffsetModel))]
    [ChildElementInfo(typeof(TileModel))]
    [ChildElementInfo(typeof(SourceRectangleModel))]
    [ChildElementInfo(typeof(PictureModel))]
    public class PictureFillModel : ModelCompositeElement
    {
        /// <summary>
        /// These are the "not set" values for picture-fill settings; the CanAddAttribute checks
        /// here and in the child models compare against the same numbers, so the two must stay in
        /// step.
        /// </summary>
        public static class Defaults
        {
            public const BoolState IsTiled = BoolState.Indeterminate;
            /// <summary>
            /// int.MaxValue marks an unset transparency, so 0 remains a real value that will be
            /// written.
            /// </summary>
            public const int Transparency = int.MaxValue;
            public const BoolState RotateWithShape = BoolState.Indeterminate;

            /// <summary>
            /// An empty GUID means no asset is linked, and no "assetG" attribute is written for it.
            /// </summary>
            public static readonly Guid AssetGuid = Guid.Empty;

            public static class Offset
            {
                public const float Left = float.MaxValue;
                public const float Top = float.MaxValue;
                public const float Right = float.MaxValue;
                public const float Bottom = float.MaxValue;
            }

            public static class Tile
            {
                public const float TileX = float.MaxValue;
                public const float TileY = float.MaxValue;
                public const float ScaleX = float.MaxValue;
                public const float ScaleY = float.MaxValue;
                /// <summary>
                /// -1 lies outside any valid alignment index and marks an unset alignment.
                /// </summary>
                public const int Align = -1;
                public const WrapMode MirrorType = WrapMode.Clamp;
            }

            public static class Picture
            {
                public static class Brightness
                {
                    public const PictureBrightness Value = PictureBrightness.Default;
                    public const float Level = float.MaxValue;
                }

                public static class Contrast
                {
                    public const PictureContrast Value = PictureContrast.Default;
                    public const float Level = float.MaxValue;
                }

                public static class Recolor
                {
                    public const PictureRecolor Value = PictureRecolor.Default;
                }

                public static class Blend
                {
                    public const BlendMode Mode = BlendMode.Default;
                }
            }
        }

        #region Properties

        /// <summary>
        /// The offset, tile, source rectangle and picture are child elements and are read and
        /// written through the element collection.
        /// </summary>
        public OffsetModel Offset
        {
            get => this.GetElement<OffsetModel>();
            set => this.SetElement(value);
        }

        public TileModel Tile
        {
            get => this.GetElement<TileModel>();
            set => this.SetElement(value);
        }

        public SourceRectangleModel SourceRectangle
        {
            get => this.GetElement<SourceRectangleModel>();
            set => this.SetElement(value);
        }

        public PictureModel Picture
        {
            get => this.GetElement<PictureModel>();
            set => this.SetElement(value);
        }

        /// <summary>
        /// Gets the value indicating whether the background is tiled along both the X and the Y axis.
        /// </summary>
        [SchemaAttribute("tile")]
        public EnumValue<BoolState> IsTiled { get; set; } = BoolState.Indeterminate;

        /// <summary>
        /// Gets the alpha transparency value of the background color.
        /// </summary>
        [SchemaAttribute("trans")]
        public Int32Value Transparency { get; set; } = int.MaxValue;

        /// <summary>
        /// GUID of the asset that contains the image needed to resolve the relationship ID.
        /// </summary>
        [NotRequired]
        [SchemaAttribute("assetG")]
        public GuidValue AssetGuid { get; set; } = Defaults.AssetGuid;


        /// <summary>
        /// Gets the value indicating whether the background rotates with the shape.
        /// </summary>
        [SchemaAttribute("rot")]
        public EnumValue<BoolState> RotateWithShape { get; set; } = BoolState.Indeterminate;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureFillModel" /> class.
        /// </summary>
        public PictureFillModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PictureFillModel" /> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public PictureFillModel(XElement element) : base(element)
        {
        }

        #endregion

        /// <summary>
        /// Determines whether the specified attribute can be added.
        /// </summary>
        /// <param name="attr">The attribute.</param>
        /// <param name="writer">The writer.</param>
        /// <returns><see langword="true"/> if the specified attribute can be added; otherwise, <see langword="false"/>.</returns>
        internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer)
        {
            // Each attribute is written only when it differs from its default in Defaults.
            switch (attr.Property.PropertyName)
            {
                case nameof(this.IsTiled):
                    return this.IsTiled != BoolState.Indeterminate;

                case nameof(this.Transparency):
                    // int.MaxValue marks an unset transparency, so a transparency of 0 is still
                    // written.
                    return this.Transparency != Int32.MaxValue;

                case nameof(this.RotateWithShape):
                    return this.RotateWithShape != BoolState.Indeterminate;

                case nameof(this.AssetGuid):
                    // An empty GUID is left out of the XML.
                    return this.AssetGuid != Defaults.AssetGuid;

                default:
                    return base.CanAddAttribute(attr, writer);
            }
        }

        #region Methods

        internal override void AddMediaReferences(ISet<Guid> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);

            // The asset GUID is added even when it equals Guid.Empty, so a fill with no asset
            // still puts the empty GUID into the set.
            mediaReferences.Add(this.AssetGuid);
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<PictureFillModel>(deep);

        #endregion
    }
}
