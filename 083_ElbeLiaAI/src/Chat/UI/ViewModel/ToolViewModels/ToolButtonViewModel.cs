using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// Backs an action button whose drop-down part and style flags are derived from its menu items and
/// ToolButtonStyle. HasDropDownMenu, ShowSplitFullButton and ShowSingleFullGradientButton have
/// private setters and are recomputed, never set from outside.
/// </summary>
internal class ToolButtonViewModel : NotifyPropertyChangedSource
{
    private bool enabled = true;
    private bool visible = true;
    private bool toolButtonStyle;

    public ToolButtonViewModel(ICommand command, string text, string toolTip, IconType? iconType = null)
    {
        this.Command = command;
        this.Text = text;
        this.ToolTip = toolTip;
        this.IconType = iconType;

        // The handler must be attached before any item is added, or items added later would not
        // get their Visible watcher and the drop-down state would go stale.
        this.DropDownMenuItems.CollectionChanged += this.DropDownMenuItems_CollectionChanged;
        // Sets the derived flags once for the empty collection: HasDropDownMenu false,
        // ShowSingleFullGradientButton true and ShowSplitFullButton false, since ToolButtonStyle
        // starts false.
        this.RefreshHasDropDownMenu();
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
    /// Gets or sets the icon type for this button, null indicates that the button does not have an icon.
    /// </summary>
    public IconType? IconType
    {
        get;
        set => this.SetField(ref field, value);
    }

    /// <summary>
    /// Gets or sets whether the button is enabled.
    /// </summary>
    public bool Enabled
    {
        get => this.enabled;
        set => this.SetField(ref this.enabled, value);
    }

    /// <summary>
    /// Gets or sets whether the button is visible.
    /// </summary>
    public bool Visible
    {
        get => this.visible;
        set => this.SetField(ref this.visible, value);
    }

    /// <summary>
    /// Gets or sets whether to display button in Tool Button Style.
    /// false is SingleFullGradientButton.
    /// true is SingleGradientButton, but when "Has Drop Down Menu" is false - ZapLinearGradientButtonStyleGap/ZapLinearGradientButtonStyle.
    /// </summary>
    public bool ToolButtonStyle
    {
        get => this.toolButtonStyle;
        set
        {
            // Flags are recomputed only when the value actually changes; setting the same value
            // does nothing.
            if (this.SetField(ref this.toolButtonStyle, value))
            {
                this.UpdateShowSplitLayoutFlags();
            }
        }
    }

    /// <summary>
    /// Gets or sets the drop-down part tooltip.
    /// </summary>
    public string DropDownPartToolTip
    {
        get;
        set => this.SetField(ref field, value);
    }

    /// <summary>
    /// Gets whether drop-down menu part is present;
    /// e.g. false is ZapLinearGradientButtonStyle,
    /// true is ZapSplitLinearGradientButtonStyle/ZapGroupedLinearGradientButtonStyle.
    /// </summary>
    public bool HasDropDownMenu
    {
        get;
        private set => this.SetField(ref field, value);
    }

    /// <summary>
    /// Gets whether ZapSplitLinearGradientButtonStyle should be used to render the button.
    /// </summary>
    public bool ShowSplitFullButton
    {
        get;
        private set => this.SetField(ref field, value);
    }

    /// <summary>
    /// Gets whether ZapLinearGradientButtonStyle should be used to render the button.
    /// </summary>
    public bool ShowSingleFullGradientButton
    {
        get;
        private set => this.SetField(ref field, value);
    }

    /// <summary>
    /// Gets all the menu items for the drop-down.
    /// </summary>
    public ObservableCollection<ToolMenuItemViewModel> DropDownMenuItems { get; } = new Zaldaren.Collections.ObjectModel.ObservableCollection<ToolMenuItemViewModel>();

    /// <summary>
    /// Moves the Visible watcher from removed items to added ones so that removed items stop
    /// driving this button. A Reset event carries no OldItems, so after Clear the old items keep
    /// their handler.
    /// </summary>
    private void DropDownMenuItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems is not null)
        {
            foreach (object oldItem in e.OldItems)
            {
                ((ToolMenuItemViewModel)oldItem).PropertyChanged -= this.MenuItem_PropertyChanged;
            }
        }

        if (e.NewItems is not null)
        {
            foreach (object newItem in e.NewItems)
            {
                ((ToolMenuItemViewModel)newItem).PropertyChanged += this.MenuItem_PropertyChanged;
            }
        }

        this.RefreshHasDropDownMenu();
    }

    private void MenuItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only Visibility affects the drop-down part; changes to Text, Enabled and the rest are
        // ignored here.
        if (e.PropertyName == nameof(ToolMenuItemViewModel.Visible))
        {
            this.RefreshHasDropDownMenu();
        }
    }

    private void RefreshHasDropDownMenu()
    {
        // A menu whose items are all hidden counts as having no drop-down, the same as an empty
        // menu.
        this.HasDropDownMenu = this.DropDownMenuItems.Any(item => item.Visible);
        this.UpdateShowSplitLayoutFlags();
    }

    /// <summary>
    /// At most one of the two flags is true. With ToolButtonStyle set, both are false. Otherwise a
    /// visible drop-down gives the split layout and no drop-down gives the single full button.
    /// </summary>
    private void UpdateShowSplitLayoutFlags()
    {
        bool showSplitFullLayout = this.HasDropDownMenu && !this.ToolButtonStyle;
        this.ShowSplitFullButton = showSplitFullLayout;
        this.ShowSingleFullGradientButton = !this.ToolButtonStyle && !showSplitFullLayout;
    }
}
