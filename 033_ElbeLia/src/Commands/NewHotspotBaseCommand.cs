/*
 * Base for the hot spot drawing commands that supplies the initial correct or incorrect flag for a
 * new clickable area.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Design;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Undo;

namespace ElbeLia.Commands
{
    public abstract class NewHotspotBaseCommand : NewDrawingShapeCommand
    {
        protected bool NewChoiceIsCorrect( ISlideBase slide )
        {
            // Defaults to true; only a storyline slide whose interaction is a freeform hotspot
            // interaction overrides it with that interaction's own setting.
            bool choiceIsCorrect = true;

            ElbeLia.Slides.IStorylineSlideBase storylineSlideBase = slide as ElbeLia.Slides.IStorylineSlideBase;

            if( storylineSlideBase != null )
            {
                var freeformHotspotInteractionShape = storylineSlideBase.GetInteraction() as IFreeFormHotspotInteractionShape;

                if( freeformHotspotInteractionShape != null )
                    choiceIsCorrect = freeformHotspotInteractionShape.NewChoiceIsCorrect;
            }

            return choiceIsCorrect;
        }
    }
}
