/*
 * One dialog type, explicitly 0, tagged with its matching hint attribute.
 */
using Zaldaren.Attributes;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.UI;

public enum DialogType
{
	[ZaldarenHint(Hints.SlideLayerNameMustBeUnique)]
	SlideLayerNameMustBeUnique = 0
}
