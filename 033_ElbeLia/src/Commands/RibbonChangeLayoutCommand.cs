/*
 * In grid view, the layout change applies to the slides from the project view's slide commands; in
 * other views the base selection is used.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands;

public sealed class RibbonChangeLayoutCommand : Zaldaren.Design.Commands.Ribbon.RibbonChangeLayoutCommand
{
    RibbonChangeLayoutCommand()
    {
    }

    protected override IReadOnlyList<ISlideBase>? Slides
    {
        get
        {
            if (View == Zaldaren.Design.UI.ViewType.GridView)
            {
                // In grid view, ProjectView is expected to implement ISlideCommands.
                return (ProjectView as ISlideCommands)!.GetSlides();
            }

            return base.Slides;
        }
    }
}
