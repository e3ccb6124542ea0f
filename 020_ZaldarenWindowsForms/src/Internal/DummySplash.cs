namespace Zaldaren.Windows.Forms.Internal
{
    /// <summary>
    /// The splash registered when the program names no main form or background: it shows nothing.
    /// </summary>
    internal sealed class DummySplash : ISplash
    {
        public void Show(string initialStatusText = null)
        {
        }

        public void UpdateStatus(string status)
        {
        }

        public void Hide()
        {
        }
    }
}
