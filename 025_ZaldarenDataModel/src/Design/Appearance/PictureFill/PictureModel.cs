using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Appearance.PictureFill
{
    /// <summary>
    /// The visual appearance of a background picture.
    /// </summary>
    [SchemaAttribute("pic")]
    [ChildElementInfo(typeof(BrightnessModel))]
    [ChildElementInfo(typeof(ContrastModel))]
    [ChildElementInfo(typeof(RecolorModel))]
    [ChildElementInfo(typeof(BlendModel))]
    public sealed class PictureModel : ModelCompositeElement
    {
        #region Properties

        /// <summary>
        /// Gets and sets the background picture brightness.
        /// </summary>
        public BrightnessModel Brightness
        {
            // Brightness, contrast, recolor and blend are each stored as separate child elements
            // of type BrightnessModel, ContrastModel, RecolorModel and BlendModel.
            get => this.GetElement<BrightnessModel>();
            set => this.SetElement(value);
        }

        /// <summary>
        /// Gets and sets the background picture contrast.
        /// </summary>
        public ContrastModel Contrast
        {
            get => this.GetElement<ContrastModel>();
            set => this.SetElement(value);
        }

        /// <summary>
        /// Gets and sets the background picture recolor.
        /// </summary>
        public RecolorModel Recolor
        {
            // Each getter looks up its child by type, so every effect can occur once per picture;
            // RecolorModel and BlendModel each hold their own ThemeColorModel.
            get => this.GetElement<RecolorModel>();
            set => this.SetElement(value);
        }

        /// <summary>
        /// Gets and sets the background picture blend.
        /// </summary>
        public BlendModel Blend
        {
            // BlendModel always writes its color child and filters only its mode attribute against
            // the default.
            get => this.GetElement<BlendModel>();
            set => this.SetElement(value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<PictureModel>(deep);

        #endregion
    }
}
