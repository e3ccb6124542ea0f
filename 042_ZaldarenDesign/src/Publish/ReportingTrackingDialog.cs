using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Publish;

/// <summary>
/// The reporting and tracking dialog (<see cref="WpfLmsLrsReportingTrackingDialog"/>) shown over the main form: on
/// OK the LMS/LRS data (when there is any) and the quiz manager's tracking take the dialog's values.
/// </summary>
public static class ReportingTrackingDialog
{
    /// <summary>True when the user accepted the dialog (its values are then stored); false when cancelled.</summary>
    public static bool Show(IQuizManager quizManager, ILmsData lmsData, ReportingOptions options)
    {
        using var dialog = new WpfLmsLrsReportingTrackingDialog(lmsData, quizManager, options);
        var owner = ZaldarenApplication.MainForm?.Handle ?? System.IntPtr.Zero;
        if (dialog.ShowCenteredDialog(owner) != true)
        {
            return false;
        }

        if (lmsData is not null)
        {
            dialog.GetState(lmsData);
        }

        dialog.GetState(quizManager);
        return true;
    }
}
