/*
 * A marquee that is always visible, shows a fixed resource message, and returns a new status
 * button on each read.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using Resources.Properties;

    internal sealed class UnavailableMarquee : IMarquee
    {
        public bool Visible => true;

        public string Text => Resources.LandaraIsTemporarilyUnavailableCatalog;

        public Windows.Forms.ViewModel.IButton Button => new ZaldarenStatusButton();
    }
}
