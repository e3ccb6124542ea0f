/*
 * Implements the publish progress sink with members that do nothing and IsProgressShown always
 * false, so callers can report progress with nothing displayed.
 */
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish
{
    public sealed class NullPublishProgressSink : IPublishProgressSink
    {
        public bool IsProgressShown => false;
        public void SetDescription(string message) { }
        public void SetLanguage(ILanguage language) { }
        public void UpdatePercent(float percent, bool showProgress) { }
        public void HideProgress() { }
        public void Reset() { }
        public void ShowWaitCursor() { }
    }
}
