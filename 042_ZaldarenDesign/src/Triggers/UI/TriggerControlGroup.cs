/*
 * Five trigger control groups, None first, with localizable descriptions.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.Triggers.UI;

[LocalizableDescription(typeof(TriggerControlGroupInfo))]
public enum TriggerControlGroup
{
    None,
    OnSlide,
    OnLayer,
    OnShape,
    OnPlayerFrame
}
