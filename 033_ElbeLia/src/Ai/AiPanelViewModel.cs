/*
 * Holds the AI panel's bindable state: the loading text, a dialog-mode flag that notifies only on
 * real changes, and analytics for failed page loads.
 */
using Zaldaren.Design.Commands;
using static Zaldaren.Instances;
using ElbeLia.Properties;
using ElbeLia.Internal;
using Zaldaren.Windows.Forms.Forms;
using static Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Ai;

internal sealed class AiPanelViewModel : BrowserControlViewModelBase
{
    private bool isDialogMode;

    public string LoadingText => string.Format(LoadingAiFormat, "AI Assistant");

    public bool IsDialogMode
    {
        get => isDialogMode;
        set
        {
            // Skipping equal values avoids redundant change notifications when ShowDialogMode sets
            // and resets the flag.
            if (value == isDialogMode)
            {
                return;
            }
            isDialogMode = value;
            NotifyPropertyChanged(nameof(IsDialogMode));
        }
    }

    protected override void IncrementPageLoadFailedCount()
    {
        AnalyticsSession.IncrementAiBrowserPageLoadFailedCount();
    }
}
