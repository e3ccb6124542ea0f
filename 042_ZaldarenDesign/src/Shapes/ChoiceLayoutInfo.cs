/*
 * Extension methods that give each ChoiceLayOut value its resource string. GetDescription and
 * GetName both delegate to GetResource, so they return the same text. A value with no case throws
 * ArgumentOutOfRangeException, so a new layout needs its own line in the switch.
 */
using System;
using Zaldaren.Design.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Shapes;
internal static class ChoiceLayOutInfo
{
    public static string GetResource(this ChoiceLayOut choiceLayOut)
    {
        return choiceLayOut switch
        {
            ChoiceLayOut.VerticalList => DesignResources.ChoiceLayoutVerticalList,
            ChoiceLayOut.HorizontalList => DesignResources.ChoiceLayoutHorizontalList,
            ChoiceLayOut.BasicCycle => DesignResources.ChoiceLayoutBasicCycle,
            ChoiceLayOut.RadialCycle => DesignResources.ChoiceLayoutRadialCycle,
            ChoiceLayOut.TitledMatrix => DesignResources.ChoiceLayoutTiledMatrix,
            ChoiceLayOut.PyramidList => DesignResources.ChoiceLayoutPyramidList,
            _ => throw new ArgumentOutOfRangeException(nameof(choiceLayOut))
        };
    }

    public static string GetDescription(this ChoiceLayOut choiceLayOut)
    {
        return GetResource(choiceLayOut);
    }

    public static string GetName(this ChoiceLayOut choiceLayOut)
    {
        return GetResource(choiceLayOut);
    }
}
