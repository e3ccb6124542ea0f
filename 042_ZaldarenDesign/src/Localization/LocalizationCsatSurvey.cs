/*
 * Opens a modal survey window for publishing: it first resolves the publish arguments from the
 * active target, then binds them with the targets to the window's view model.
 */
using Zaldaren.Design.Localization.View;
using Zaldaren.Design.Localization.ViewModel;
using Zaldaren.Windows.Forms.Publishing;
using Form = System.Windows.Forms.Form;

namespace Zaldaren.Design.Localization;

public sealed class LocalizationCsatSurvey : ILocalizationCsatSurvey
{
    public void ShowDialog(Form parent, IPublishTargets targets, PublishArgs args)
    {
        args = targets.ActiveTarget.GetPublishArgs(args);

        var dlg = new LocalizationCsatSurveyModalWindow
        {
            DataContext = new LocalizationCsatSurveyViewModel(targets, args)
        };

        // The dialog is owned by the parent form's window handle, so it stays modal over that
        // form.
        dlg.ShowDialog(parent.Handle);
    }
}
