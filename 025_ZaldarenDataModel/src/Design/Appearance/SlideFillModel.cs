namespace Zaldaren.DataModel.Design.Appearance
{
    /// <summary>
    /// Automatically sets the background fill color to match the background of a slide.
    /// </summary>
    [SchemaAttribute("sldFill")]
    public sealed class SlideFillModel : ModelLeafElement
    {
        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<SlideFillModel>(deep);

        #endregion
    }
}
