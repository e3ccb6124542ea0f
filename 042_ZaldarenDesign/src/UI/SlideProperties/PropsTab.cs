using Zaldaren.Design.Publish;

namespace Zaldaren.Design.UI.SlideProperties
{
    using Zaldaren.Windows.Forms;

    /// <summary>
    /// Summary description for PropsTab.
    /// </summary>
    public sealed class PropsTab : Tab
    {
        /// <summary>
        /// Public fields that the tab carries for the slides being edited and their pending
        /// changes.
        /// </summary>
        public ISlide[] slides;
        public PropertyChangeManager manager;
    }
}
