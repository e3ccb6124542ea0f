namespace Zaldaren.DataModel.Design.Appearance
{
    /// <summary>
    /// Hides the primary visual fill color of a shape, allowing the background to show through.
    /// </summary>
    [SchemaAttribute("noFill")]
    public sealed class NoFillModel : ModelLeafElement
    {
        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<NoFillModel>(deep);

        #endregion
    }
}
