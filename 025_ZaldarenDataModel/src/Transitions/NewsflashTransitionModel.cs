/*
 * A directional transition under "newsflash" that keeps the inherited Direction; it adds only a
 * typed clone.
 */
using Zaldaren.DataModel.Design;

namespace Zaldaren.DataModel.Transitions
{
    [Schema("newsflash")]
    public sealed class NewsflashTransitionModel : DirectionTransitionModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<NewsflashTransitionModel>(deep);
        }
    }
}
