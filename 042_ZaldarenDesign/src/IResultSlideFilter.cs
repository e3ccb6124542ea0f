/*
 * Picks one result slide from quiz identifiers, for graded or ungraded results.
 */
using System.Collections.Generic;

namespace Zaldaren.Design
{
    public interface IResultSlideFilter
    {
        ISlide GetResultSlide(IProject project, IList<IResultSlideIdentifier> quizzes, bool isGraded);
    }
}
