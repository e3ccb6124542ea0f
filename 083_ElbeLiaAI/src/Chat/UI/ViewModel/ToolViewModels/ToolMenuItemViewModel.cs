using System.Windows.Input;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// Represents a menu item in a <see cref="ToolButtonViewModel"/>.
/// The ToolButtonViewModel manages collection of these.
/// </summary>
internal sealed class ToolMenuItemViewModel : NotifyPropertyChangedSource
{
    /// <summary>
    /// A null tooltip is stored as an empty string so bindings never see null. The item starts
    /// enabled and visible.
    /// </summary>
    public ToolMenuItemViewModel(ICommand command, string text, string toolTip = null)
    {
        this.Command = command;
        this.Text = text;
        this.ToolTip = toolTip ?? string.Empty;
    }

    /// <summary>
    /// Gets or sets the command button object.
    /// </summary>
    public ICommand Command
    {
        get;
        set => this.SetField(ref field, value);
    }

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    public string Text
    {
        get;
        set => this.SetField(ref field, value);
    }

    /// <summary>
    /// Gets or sets the tooltip.
    /// </summary>
    public string ToolTip
    {
        get;
        set => this.SetField(ref field, value);
    }

    /// <summary>
    /// Gets or sets whether the menu item's button is enabled.
    /// </summary>
    public bool Enabled
    {
        get;
        set => this.SetField(ref field, value);
    } = true;

    /// <summary>
    /// Gets or sets whether the menu item is visible.
    /// </summary>
    public bool Visible
    {
        get;
        // Toggling this makes the owning ToolButtonViewModel recompute HasDropDownMenu.
        set => this.SetField(ref field, value);
    } = true;

    /// <summary>
    /// Gets or sets the icon type for this menu item, null indicates that it does not have an icon.
    /// </summary>
    public IconType? MenuIconType
    {
        get;
        set => this.SetField(ref field, value);
    }
}
