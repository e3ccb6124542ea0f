/*
 * Yields the current slide's only selected shape as a character shape, or null otherwise;
 * CanChange reports whether such a shape exists.
 */
using Zaldaren.Design.Characters;

namespace Zaldaren.Design;

internal static class ChangeableCharacterContext
{
    public static bool CanChange => ChangeableCharacter != null;

    public static ICharacterShape? ChangeableCharacter
    {
        get
        {
            return ProjectProvider.CurrentSlideBase is { Shapes.Selected.Count: 1 }
                ? ProjectProvider.CurrentSlideBase.Shapes.Selected[0] as ICharacterShape
                : null;
        }
    }
}
