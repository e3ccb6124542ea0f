/*
 * A marquee that is always visible, shows the offline catalog text, and returns a new NullButton
 * on each read.
 */
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class DisconnectedMarquee : IMarquee
    {
        public bool Visible => true;
        public string Text => Resources.Properties.Resources.YouAreOfflineCatalog;
        public IButton Button => new NullButton();
    }
}
