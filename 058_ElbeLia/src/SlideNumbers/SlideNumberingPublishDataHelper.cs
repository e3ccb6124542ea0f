/*
 * Copies slide-numbering values from the current project's slide number provider onto a publish
 * content tree. The content gets the project's total slide count, each non-message scene gets its
 * scene number, and slides, slide draws and slide bank slides get their in-scene slide number. A
 * new helper is built for each call, so the provider is read from whichever project is current at
 * that moment.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design;
using ElbeLia.Slides;

namespace ElbeLia.SlideNumbers
{
    /// <summary>
    /// Makes the Slide Numbers in <see cref="bwContent"/> consistent to a given <see cref="StoryFile"/>
    /// </summary>
    internal sealed class SlideNumberingPublishDataHelper
    {
        private readonly SlideNumberProvider slideNumberProvider;

        private SlideNumberingPublishDataHelper()
        {
            // The provider is captured once, so every Populate call in one pass reads from the
            // same project's provider.
            slideNumberProvider = StoryFile.CurrentProject.SlideNumberProvider;
        }

        /// <summary>
        /// Makes sure the <see cref="bwContent"/> is aligned to a <see cref="ISlideNumberingData"/>
        /// </summary>
        public static void AssignNumberingData(bwContent content)
        {
            new SlideNumberingPublishDataHelper().AssignNumberingDataCore(content);
        }

        private void AssignNumberingDataCore(bwContent content)
        {
            // The content-level total is set before walking scenes; it does not depend on them.
            Populate(content);

            // scenes
            foreach (var scene in content.Scenes.Where(scene => !scene.IsMessageScene))
            {
                // Message scenes are filtered out, so they and their slides and slide draws keep
                // whatever numbers they already had.
                Populate(scene);
                // Slides and SlideDraws may be null; a null list is skipped rather than treated as
                // empty.
                if (scene.Slides != null)
                {
                    // slides
                    foreach (var slide in scene.Slides)
                        Populate(slide);
                }

                if (scene.SlideDraws != null)
                {
                    // slide draws
                    foreach (var slideDraw in scene.SlideDraws)
                        Populate(slideDraw);
                }
            }

            // object bank
            List<bwSlide> banks = content.SlideBank?.Slides;
            if (banks != null)
            {
                // Bank slides go through the same Populate(bwSlide) path, so their Tag must also
                // hold slide data.
                foreach (var slideBank in banks)
                    Populate(slideBank);
            }
        }

        private void Populate(bwContent content)
        {
            // The first item of ProjectTotals is used as the total slide count.
            content.SlideCount = slideNumberProvider.ProjectTotals.Item1;
        }

        private void Populate(bwScene scene)
        {
            scene.SceneNumber = slideNumberProvider.GetSceneIndex(scene.Id);
        }

        // sets the Slide number of these objects based on the current count.
        private void Populate(bwSlide slide)
        {
            // Tag must hold an IStorylineSlideBase; any other object makes this cast throw.
            var slideData = (IStorylineSlideBase) slide.Tag;
            ISlideNumberingData slideNumberingData = slideNumberProvider.Get((ISlideBase) slideData);
            // A slide whose ProjectSceneSlideNumber is null is written as 0.
            slide.SlideNumberInScene = slideNumberingData.ProjectSceneSlideNumber ?? 0;
            slide.IncludeInSlideCounts = slideData.IncludeInSlideCounts;
        }

        private void Populate(bwSlideDraw slideDraw)
        {
            // Slide draws are looked up by their Id rather than through a Tag.
            slideDraw.SlideNumberInScene = slideNumberProvider.Get(slideDraw.Id).ProjectSceneSlideNumber ?? 0;
        }
    }
}
