/*
 * Runs an insertion from an ISlideSource and returns the resulting slides.
 */
using System.Collections.Generic;
namespace Zaldaren.Design;

public interface ISlideInsertion
{
    IEnumerable<ISlide> Execute(IProjectFileEvents projectFileEvents, ISlideSource slideSource);
}
