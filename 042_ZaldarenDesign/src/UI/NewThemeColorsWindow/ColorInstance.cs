using System;
using System.Drawing;

namespace Zaldaren.Design.UI.NewThemeColorsWindow;

/// <summary>
/// Represents an instance of a color and how it's presented on the UI to the user.
/// </summary>
public sealed class ColorInstance : NotifyPropertyChangedSource
{
    private string name;

    private readonly Func<Color> getProp;
    private readonly Action<Color> setProp;

    public string Name
    {
        get => name;
        set
        {
            name = value;
            NotifyPropertyChanged(nameof(Name));
            // AccessibleName is derived from Name, so both are raised. Bindings to either stay
            // current.
            NotifyPropertyChanged(nameof(AccessibleName));
        }
    }
    /// <summary>
    /// Gets the <see cref="Name"/> without the <c>'_'</c> characters.
    /// </summary>
    public string AccessibleName => Name.Replace("_", string.Empty, StringComparison.Ordinal);

    public ThemeColor Color
    {
        get
        {
            // Each read builds a new ThemeColor from the current colour value, passing 100000 to
            // FromColor.
            return ThemeColor.FromColor(getProp(), 100000);
        }
        set
        {
            // The value is resolved against the current project's theme colours and scheme at the
            // moment it is set, so a later theme change does not update it.
            setProp(value.ToColor(ProjectProvider.CurrentThemeColors, ProjectProvider.CurrentThemeColorScheme));
			NotifyPropertyChanged(nameof(Color));
		}
    }

    public ColorInstance(string name, Func<Color> getProp, Action<Color> setProp)
    {
        this.getProp = getProp;
        this.setProp = setProp;

        // Set through the property so that change notifications fire. The delegates are assigned
        // first.
        Name = name;
    }
}
