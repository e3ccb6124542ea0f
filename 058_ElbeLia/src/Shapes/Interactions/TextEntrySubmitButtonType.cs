/*
 * Names the two kinds of submit control that CreateSubmitButton on a free-form text entry
 * interaction can make: a hotspot or a button.
 */
namespace ElbeLia.Shapes.Interactions;

public enum TextEntrySubmitButtonType
{
    Hotspot,
    Button
}
