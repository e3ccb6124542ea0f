/*
 * Returns a slide from the project's first result scene, the first slide when graded and the
 * second otherwise, or null when no scene is a result scene.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Collections.Generic;

namespace ElbeLia.Quiz;

public class QuizmakerResultSlideFilter : IResultSlideFilter
{
    public ISlide GetResultSlide(IProject project, IList<IResultSlideIdentifier> quizzes, bool isGraded)
    {
        foreach (IScene scene in project.Scenes)
        {
            if(scene is IResultScene) 
            {
                // An ungraded lookup needs at least two slides in that scene.
                return scene.Slides.AsReadOnly()[isGraded ? 0 : 1];
            }
        }

        return null;
    }
}
