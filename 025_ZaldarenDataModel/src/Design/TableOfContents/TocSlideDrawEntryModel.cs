/*
 * Specializes the slide entry as "tocSlideDrawEntry", adding one flag, false by default, for
 * whether its contents are shown; cloning keeps this type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TableOfContents
{
    [Schema("tocSlideDrawEntry")]
    public sealed class TocSlideDrawEntryModel : TocSlideEntryModel
    {
        #region Properties 

        [Schema("show")]
        public BooleanValue ShowSlideDrawContents { get; set; } = false;

        #endregion

        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TocSlideDrawEntryModel>(deep);
        }

        #endregion


    }
}
