/*
 * Init-only data for one banner: border, background and icon colours, header and body text, a
 * button with its text, tool tip and skin, and the commands that dismiss the banner or run its
 * main action.
 */
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.Wpf.View;

namespace Zaldaren.ClosedCaptionsEditor;

public class Banner
{
    public Brush BorderBrush { get; init; }

    public Brush Background { get; init; }

    public Brush IconColor { get; init; }

    public string ButtonText { get; init; }

    public string ButtonToolTip { get; init; }

    public ButtonSkin ButtonSkin { get; init; }

    public string HeaderText { get; init; }

    public string Text { get; init; }

    public ICommand DismissCommand { get; init; }

    public ICommand MainActionCommand { get; init; }
}
