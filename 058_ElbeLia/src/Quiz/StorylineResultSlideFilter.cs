#region

using Zaldaren.Design;
using System.Collections.Generic;

#endregion

namespace ElbeLia.Quiz
{
    /// <summary>
    /// Returns the slide of the project whose guid matches one of the given result slide identifiers.
    /// </summary>
    public sealed class StorylineResultSlideFilter : IResultSlideFilter
    {
        /// <summary>
        /// Scans every slide of every scene against every identifier; on several matches the last
        /// one in scene order wins. Returns null when nothing matches. isGraded does not affect the
        /// result.
        /// </summary>
        public ISlide GetResultSlide(IProject project, IList<IResultSlideIdentifier> quizzes, bool isGraded)
        {
            ISlide found = null;

            foreach (var scene in project.Scenes)
            {
                foreach (var slide in scene.Slides)
                {
                    foreach (var thumbnailIdentifier in quizzes)
                    {
                        if (slide.Guid == thumbnailIdentifier.ResultSlideGuid)
                        {
                            found = slide;
                        }
                    }

                }
            }

            return found;
        }
    }
}
