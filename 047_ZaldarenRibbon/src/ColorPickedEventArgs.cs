using System;
using System.Drawing;

namespace Zaldaren.Ribbon;

/// <summary>
/// Provides data for a color picked event.
/// </summary>
public class ColorPickedEventArgs : EventArgs {

    private Color color;

    internal ColorPickedEventArgs(Color color) {
        this.color = color;
    }

    /// <summary>
    /// Gets the <see cref="Color"/> that has been selected.
    /// </summary>
    public Color Color {
        get {
            return color;
        }
    }
}
