/*
 * The generic base for shapes in a storyline. The model type must be a ShapeModel with a public
 * parameterless constructor, and Story exposes the owning project as a Story.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Storyline;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes;

namespace ElbeLia.DataModel.Shapes
{
    [Serializable]
    public abstract class StorylineShape<TModel> : Shape<TModel>, IStorylineShape
        where TModel : ShapeModel, new()
    {
        /// <summary>
        /// Hides the base Story. It is null when the project is missing or is not a Story.
        /// </summary>
        public new Story Story => Project as Story;
        protected StorylineShape(TModel model) : base(model)
        {
        }

        protected StorylineShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
