/*
 * Contract for showing a survey dialog over a parent form, given publish targets and arguments.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Publishing
{
    public interface ILocalizationCsatSurvey
    {
        void ShowDialog(Form parent, IPublishTargets targets, PublishArgs args);
    }
}
