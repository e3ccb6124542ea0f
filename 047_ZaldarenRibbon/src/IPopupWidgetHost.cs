using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Ribbon;

/// <summary>
/// A widget that owns a popup and is told when it shows or hides.
/// </summary>
public interface IPopupWidgetHost
{
    /// <summary>The popup the widget owns.</summary>
    Popup PopupWidget { get; set; }

    /// <summary>Called when the popup is shown or hidden.</summary>
    void OnPopupVisibilityChanged(bool visible);
}
