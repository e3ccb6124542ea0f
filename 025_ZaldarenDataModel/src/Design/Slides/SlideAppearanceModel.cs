/*
 * Models a slide appearance element stored under schema name "bg", adding no members to
 * AppearanceModel; its clone override makes copies come back as this sealed type.
 */
using System.Xml.Linq;
using Zaldaren.DataModel.Design.Appearance;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Slides
{
    [Schema("bg")]
    public sealed class SlideAppearanceModel : AppearanceModel
    {
        #region Construction

        public SlideAppearanceModel()
        {
        }

        /// <summary>
        /// Passes an existing XML element straight to the AppearanceModel constructor.
        /// </summary>
        public SlideAppearanceModel(XElement element) : base(element)
        {
        }

        #endregion

        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SlideAppearanceModel>(deep);
        }

        #endregion
    }
}
