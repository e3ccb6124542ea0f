/*
 * Movie settings stored under "movie": a duration starting at 0, a frame rate starting at 30, and
 * one size child registered through ChildElementInfo.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes.Controls
{
    [ChildElementInfo(typeof(VideoMovieSizeModel))]
    [SchemaAttribute("movie")]
    public sealed class VideoMoviePropertiesModel : ModelCompositeElement
    {
        [SchemaAttribute("dur")]
        public SimpleTypes.Int32Value Duration { get; set; } = 0;

        [SchemaAttribute("fps")]
        public SimpleTypes.Int32Value FramesPerSecond { get; set; } = 30;

        /// <summary>
        /// Reads and replaces the single size child through the composite's typed lookup; the value
        /// lives among the children, not in a field.
        /// </summary>
        public VideoMovieSizeModel Size
        {
            get
            {
                return this.GetElement<VideoMovieSizeModel>();
            }
            set
            {
                this.SetElement<VideoMovieSizeModel>(value);
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<VideoMoviePropertiesModel>(deep);
        }
    }
}
