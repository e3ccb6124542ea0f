using System;
using System.Drawing;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Base of the "More Colors..." commands: running it opens the colour dialog on <see cref="Color"/>
/// with the user's custom colours, and a picked colour becomes <see cref="Color"/> and raises
/// <see cref="ColorChanged"/>. The derived commands apply the colour in <see cref="OnColorChanged"/>.
/// </summary>
public abstract class MoreColorsCommand : BaseCommand
{
    private Color color = Color.Black;

    /// <summary>Raised when the colour changed, by a pick in the dialog or by setting <see cref="Color"/>.</summary>
    public event EventHandler ColorChanged;

    /// <summary>The colour the dialog opens on and the last one picked.</summary>
    public Color Color
    {
        get => color;
        set
        {
            if (color == value)
            {
                return;
            }

            color = value;
            OnColorChanged(EventArgs.Empty);
        }
    }

    protected virtual void OnColorChanged(EventArgs e)
    {
        ColorChanged?.Invoke(this, e);
    }

    protected override void OnExecute(params object[] values)
    {
        var picked = color;
        var customColors = Workspace.CustomColors;
        if (ColorPickerDialog.Show(ref picked, ref customColors))
        {
            Workspace.CustomColors = customColors;
            // A pick of the same colour is still a choice the user made, so it is applied again.
            color = picked;
            OnColorChanged(EventArgs.Empty);
        }
    }
}
