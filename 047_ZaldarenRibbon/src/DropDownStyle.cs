namespace Zaldaren.Ribbon;

/// <summary>
/// How a button shows its popup.
/// </summary>
public enum DropDownStyle
{
    None,
    Separate,
    Integral,
    Button,
    Action,
    OnlyPopup,
    SplitButton,
    TextAndPopup,
}
