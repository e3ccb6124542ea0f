
/*
 * Pops a toast given the publish targets and publish arguments.
 */
namespace Zaldaren.Windows.Forms.Publishing
{
    public interface ILocalizationCsatSurveyToast
    {
        void Pop(IPublishTargets targets, PublishArgs args);
    }
}
