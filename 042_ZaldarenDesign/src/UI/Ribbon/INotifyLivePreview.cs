/*
 * A pair of hooks named for the moments before and after a live preview.
 */
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.UI.Ribbon
{
    public interface INotifyLivePreview
    {
        void AfterPreview();
        void BeforePreview();
    }

}
