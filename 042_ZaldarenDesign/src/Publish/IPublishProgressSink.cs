/*
 * Progress reporting for publishing: description, language, percent with a show flag, hide, reset
 * and a wait cursor.
 */
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish
{
    public interface IPublishProgressSink
    {
        bool IsProgressShown { get; }

        void SetDescription(string message);
        void SetLanguage(ILanguage language);
        void UpdatePercent(float percent, bool showProgress);
        void HideProgress();
        void Reset();
        void ShowWaitCursor();
    }
}
