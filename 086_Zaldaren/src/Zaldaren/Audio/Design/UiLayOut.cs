/*
 * Names two layouts, with the buttons on the left or along the bottom.
 */
namespace Zaldaren.Audio.Design;

public enum UiLayOut
{
    ButtonsLeft,
    ButtonsBottom
}
