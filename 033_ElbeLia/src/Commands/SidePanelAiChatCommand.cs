/*
 * Opens and focuses the AI chat side panel, or the chat inside the preview view, and then puts the
 * caret at the end of the chat text box. The command is shown and enabled only while the AI
 * assistant subscription is available and the view is neither the export view nor the normal view.
 * Alt+C triggers it.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.Forms;
using Autofac;

namespace ElbeLia.Commands;

/// <summary>
/// Shows the AI chat panel
/// </summary>
public sealed class SidePanelAiChatCommand : BaseCommand
{
    private SidePanelAiChatCommand()
    {
        Shortcut = (System.Windows.Forms.Shortcut)(System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.C);

        // Update when project events are raised or when view changes
        Events |= ProjectEvent.HistoryChanged | ProjectEvent.None |
                  ProjectEvent.ViewChanged | ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return "AI Assistant"; }
    }

    /// <inheritdoc />
    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        // Does nothing unless the main form is an exMainForm and the subscription is available,
        // which repeats the check that OnUpdate makes.
        if (MainForm is not exMainForm { } mainForm || !Features.AiAssistantSubscription.IsAvailable()) return;

        if (View == ValueView.PreviewView)
            mainForm.PreviewView?.FocusChat();
        else
            mainForm.FocusRightSidePanel(this);

        // The focus call is queued on the form's UI thread, so it runs after the panel focus calls
        // above have returned.
        mainForm.BeginInvoke((System.Windows.Forms.MethodInvoker)(() =>
        {
            ContainerFactoryBase.Container
                .Resolve<IChatMessageService>()
                .FocusTextBox(cursorToEnd: true);
        }));
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Visible = Features.AiAssistantSubscription.IsAvailable() &&
                  View is not ValueView.ExportView and not ValueView.NormalView;

        Enabled = Visible;
    }
}
