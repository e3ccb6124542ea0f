/*
 * Retry button for a failed connection that always shows the try-again text and runs the injected
 * check.
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.ViewModel;
using System.Threading.Tasks;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

using Resources = Zaldaren.Design.Properties.Resources;

internal sealed class ConnectionStatusButton : IConnectionStatusButton
{
    private readonly Func<Task> checkStateFunc;

    public string Text => Resources.TryAgain;

    public ConnectionStatusButton(Func<Task> checkStateFunc)
    {
        this.checkStateFunc = checkStateFunc;
    }

    public Task ExecuteAsync()
    {
        // Returns the check's own task, so awaiting ExecuteAsync waits for the check to finish.
        return checkStateFunc();
    }
}
