/*
 * Checks whether a slider name is free across the whole project, comparing with the current
 * culture and ignoring case. It searches every scene's slides and then their layers, and reports
 * through the ref parameter the first slide or layer that holds another slider with that name.
 */
using System;
using System.Linq;
using Zaldaren.Design;
namespace ElbeLia.Shapes.Controls;

public partial class SliderShape // IStateData
{
    public bool IsNameUnique(string newName, ref ISlideBase slideWithSlider)
    {
        // A name equal to this slider's own name, e.g. Slider1 against slider1, is unique at once,
        // so the scan below never reports this shape against itself; the ref is untouched whenever
        // true is returned.
        if (String.Compare(newName, Name, StringComparison.CurrentCultureIgnoreCase) == 0)
        { 
            return true;
        }

        var allScenes = Project.GetAllScenes();
        foreach (var scene in allScenes)
        {
            foreach (var slideWithShapes in scene.Slides)
            {
                if (slideWithShapes.Shapes.Any(shape => shape is ISliderShape
                                                        && String.Compare(shape.Name, newName, StringComparison.CurrentCultureIgnoreCase) == 0))
                {
                    slideWithSlider = slideWithShapes;
                    return false;
                }

                // Layers are searched only for slides that have them, and a match on the slide
                // itself is reported before any layer.
                if (!slideWithShapes.HasSubSlides) continue;

                var layersWithSlider = slideWithShapes.SubSlides.Where(layer => layer.Shapes.Any(shape => shape is ISliderShape
                                                                                                          && String.Compare(shape.Name, newName, StringComparison.CurrentCultureIgnoreCase) == 0));

                var aLayerWithSlider = layersWithSlider.FirstOrDefault();
                if (aLayerWithSlider != null)
                {
                    slideWithSlider = aLayerWithSlider;
                    return false;
                }
            }
        }

        return true;
    }
}
