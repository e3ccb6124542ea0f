/*
 * Is notified when a quick style is picked.
 */
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public interface IQuickStylesGallery
    {
        void NotifyQuickStyleSelected(IQuickStyle quickStyle);
    }

}
