/*
 * Wraps a view-model button in a Metro button: it copies visibility, enabled state and text once,
 * then tracks only visibility and enabled changes.
 */
using System;
using Metro = Zaldaren.Windows.Forms.Metro;
using ViewModel = Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Windows.Forms.View;

public class Button : Metro.MetroButton
{
    private readonly ViewModel.IButton button;

    public Button(ViewModel.IButton button)
    {
        this.button = button;

        Visible = button.Visible;
        Enabled = button.Enabled;
        Text = button.Text;

        button.VisibleChanged += (_, __) => Visible = button.Visible;
        button.EnabledChanged += (_, __) => Enabled = button.Enabled;
    }

    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);

        // Base handlers run first; the command then starts without being awaited.
        button.ExecuteAsync().ForceExceptionsToForeground();
    }
}
