/*
 * Storyline slide that adds only a msgSldType attribute, which starts at MessageSlideType.none, to
 * everything StorylineSlideBaseModel already carries.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [Schema("msgSld")]
    public sealed class MessageSlideModel : StorylineSlideBaseModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MessageSlideModel>(deep);
        }

        /// <summary>
        /// Attribute: msgSldType
        /// </summary>
        [Schema("msgSldType")]
        public EnumValue<MessageSlideType> SlideType { get; set; } = MessageSlideType.none;
    }
}
