/*
 * Fixes the numeric values: right-to-left is 0, left-to-right is 1, and by-language is 2.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Player;

[LocalizableDescription(typeof(PlayerTextDirectionInfo))]
public enum PlayerTextDirection
{
    RightToLeft = 0,
    LeftToRight = 1,
    ByLanguage = 2
}
