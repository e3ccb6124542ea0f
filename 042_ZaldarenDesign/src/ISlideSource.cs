/*
 * Creates slides for a given scene, and is consumed by ISlideInsertion.Execute.
 */
using System.Collections.Generic;
namespace Zaldaren.Design;

public interface ISlideSource
{
    IEnumerable<ISlide> Create(IScene scene);
}
