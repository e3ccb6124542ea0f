/*
 * Two-value enum with localizable descriptions; True is 0 and False is 1.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.Triggers.UI;

[LocalizableDescription(typeof(BooleanInfo))]
public enum Boolean
{
    True,
    False,
}
