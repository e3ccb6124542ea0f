/*
 * Lists the shapes on a slide that count as submit-interaction targets, returning each one as a
 * model with its id, name and type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal static class InteractionTargetContextBuilder
    {
        internal static InteractionTargetContextModel[] Build(ISlideBase slideBase)
        {
            // The work is done on the root slide of whatever slide base is passed in. If that root
            // is not an ISlide, the result is an empty array.
            ISlide? slide = SlideContextHelper.GetRootSlide(slideBase) as ISlide;
            if (slide == null)
            {
                return Array.Empty<InteractionTargetContextModel>();
            }

            var targets = new List<InteractionTargetContextModel>();
            foreach (IShape shape in slide.Shapes)
            {
                if (!SlideContextHelper.IsSubmitInteractionTarget(shape))
                {
                    continue;
                }

                // A shape without a display name uses its type name as Name.
                targets.Add(new InteractionTargetContextModel
                {
                    Id = shape.UniqueKey,
                    Name = shape.DisplayName ?? shape.TypeName,
                    TypeName = shape.TypeName
                });
            }

            return targets.ToArray();
        }
    }
}
