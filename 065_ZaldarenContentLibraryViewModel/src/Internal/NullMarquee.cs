/*
 * A hidden marquee with empty text whose Button returns a new NullButton on each read.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    sealed class NullMarquee : IMarquee
    {
        public bool Visible => false;

        public string Text => string.Empty;

        public IButton Button => new NullButton();
    }
}
