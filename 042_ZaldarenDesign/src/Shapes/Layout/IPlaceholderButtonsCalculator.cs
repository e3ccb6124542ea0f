/*
 * Works out which buttons a placeholder of a given type should show.
 */
using System.Collections.Generic;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Layout;

internal interface IPlaceholderButtonsCalculator
{
    IEnumerable<Zaldaren.Design.Shapes.PlaceholderButton> Calculate(PlaceholderType placeholderType);
}
