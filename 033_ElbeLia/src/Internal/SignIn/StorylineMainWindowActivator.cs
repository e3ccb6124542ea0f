using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Brings the program's main window to the front on the UI thread, restoring it if it is
/// minimized; does nothing while there is no main window.
/// </summary>
public sealed class StorylineMainWindowActivator : IStorylineMainWindowActivator
{
    private readonly JoinableTaskFactory jtf;

    public StorylineMainWindowActivator(JoinableTaskFactory jtf)
    {
        this.jtf = jtf;
    }

    public async Task ActivateAsync()
    {
        await jtf.SwitchToMainThreadAsync();

        var mainForm = MainFormBase.Current;
        if (mainForm == null || mainForm.IsDisposed)
        {
            return;
        }

        if (mainForm.WindowState == FormWindowState.Minimized)
        {
            mainForm.WindowState = FormWindowState.Normal;
        }

        mainForm.Activate();
        mainForm.BringToFront();
    }
}
