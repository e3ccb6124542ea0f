/*
 * Layout styles for choices, each described through the LocalizableDescription attribute that
 * points at ChoiceLayOutInfo.
 */
using Zaldaren.Attributes;

namespace Zaldaren.Design.Shapes
{
    [LocalizableDescription(typeof(ChoiceLayOutInfo))]
    public enum ChoiceLayOut
    {
        VerticalList,
        HorizontalList,
        BasicCycle,
        RadialCycle,
        TitledMatrix,
        PyramidList
    }
}
