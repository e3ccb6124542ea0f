namespace Zaldaren.DataModel.Design.Appearance
{
    /// <summary>
    /// Hides the border of a shape, allowing a more flat look.
    /// </summary>
    [SchemaAttribute("noLine")]
    public sealed class NoLineModel : ModelLeafElement
    {
        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<NoLineModel>(deep);

        #endregion
    }
}
