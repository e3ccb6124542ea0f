/*
 * Slide layer for feedback. It stores, as choiceG, the guid of a choice shape, together with a
 * default name. Both start empty, as Guid.Empty and an empty string, until set or loaded.
 */
using System;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Shapes;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [Schema("feedBackLayer")]
    public sealed class FeedbackSlideLayerModel : SlideLayerModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FeedbackSlideLayerModel>(deep);
        }

        /// <summary>
        /// Attribute: choiceG
        /// Also see <see cref="FeedbackTextBoxShapeModel"/>
        /// </summary>
        [Schema("choiceG")]
        public GuidValue ChoiceShapeGuid { get; set; } = System.Guid.Empty;

        /// <summary>
        /// Attribute: defaultName
        /// </summary>
        [Schema("defaultName")]
        public StringValue DefaultName { get; set; } = string.Empty;
    }
}
