using ElbeLia.AssetLibrary.Views;

namespace ElbeLia.AssetLibrary.ViewModels;

/// <summary>
/// The closed captions part of a media item's pane; it knows the view that shows it, whose caption
/// button opens the caption commands' menu. Written from its callers.
/// </summary>
internal sealed class ClosedCaptionsViewModel
{
    public ClosedCaptionsView View { get; set; }
}
