namespace Zaldaren.DataModel.Design.Appearance
{
    using System.Xml.Linq;
    using Zaldaren.DataModel.Drawing;

    /// <summary>
    /// The visual fore, or primary, color of an object.
    /// </summary>
    [SchemaAttribute("foreClr")]
    public sealed class ForeColorModel : ThemeColorModel
    {
        #region Methods

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            // An empty color returns null so the parent writes no "foreClr" element at all.
            if(!this.IsEmpty)
            {
                return base.CreateXElement(writer);
            }

            return null;
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<ForeColorModel>(deep);

        #endregion
    }
}
