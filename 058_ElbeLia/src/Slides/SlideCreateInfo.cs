/*
 * A plain mutable result of slide creation: whether a new story was made, plus the slides and the
 * scene that were created.
 */
using System.Collections.Generic;
using Zaldaren.Design;

namespace ElbeLia.Slides
{
    public sealed class SlideCreateInfo
    {

        #region properties

        public bool IsNewStory { get; set; }

        public List<ISlide> CreatedSlides { get; set; }

        public IScene CreatedScene { get; set; }

        #endregion
    }
}
