/*
 * Slide list used by SimulationSceneModel. It declares seven child types, including the base
 * classes StorylineSlideBaseModel and StorylineZoomPanSlideBaseModel next to their subclasses, so
 * plain and zoom-pan base slides can sit alongside the specialized ones.
 */
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.DataModel.Storyline.Timeline;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [ChildElementInfo(typeof(ActionSlideModel))]
    [ChildElementInfo(typeof(MessageSlideModel))]
    [ChildElementInfo(typeof(QuestionBankSlideModel))]
    [ChildElementInfo(typeof(StorylineRecordingSlideModel))]
    [ChildElementInfo(typeof(StorylineSlideBaseModel))]
    [ChildElementInfo(typeof(StorylineZoomPanSlideBaseModel))]
    [ChildElementInfo(typeof(VideoSlideModel))]
    public sealed class MovieSlidesModel : SlidesModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MovieSlidesModel>(deep);
        }

    }
}
