/*
 * Is notified of the slide transition chosen in a transition gallery.
 */
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public interface ITransitionGallery
    {
        void NotifyTransitionSelected(SlideTransition transition);
    }
}
