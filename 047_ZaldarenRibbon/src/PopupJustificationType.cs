namespace Zaldaren.Ribbon;

/// <summary>
/// How a popup is placed against the bounds it is justified to.
/// </summary>
public enum PopupJustificationType
{
    TopLevelPopup,
    SubPopup,
    SubLevelPopup,
    StandalonePopup,
}
