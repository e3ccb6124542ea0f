/*
 * Returns slide metadata at three scopes: the entire project, the selected scene or the selected
 * slides.
 */
using System.Collections.Generic;
using Zaldaren.Model;

namespace Zaldaren.Model;

public interface IIncludedSlideMetadataProvider
{
    IEnumerable<ISlideMetadata> GetEntireProject();
    
    IEnumerable<ISlideMetadata> GetSelectedScene();

    IEnumerable<ISlideMetadata> GetSelectedSlides();
}
