/*
 * Maps live preview event arguments to a ribbon live preview operation.
 */
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.UI.Ribbon
{
    public interface ILivePreview
    {
        RibbonLivePreviewOperation GetOperation(LivePreviewEventArgs e);
    }

}
