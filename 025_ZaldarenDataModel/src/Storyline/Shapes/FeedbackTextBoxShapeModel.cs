/*
 * Text box shape for feedback that adds four attributes to TextBoxShapeModel: the feedback slide
 * type (default Blank), the title and textSet flags (both false), and a System.Drawing FontStyle
 * that defaults to Regular.
 */
using System.Drawing;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Enums;

namespace Zaldaren.DataModel.Storyline.Shapes
{
    /// <summary>
    /// System.Drawing.FontStyle is a flags enum, so the fontStyle value can combine styles such as
    /// Bold and Italic instead of naming just one.
    /// </summary>
    [Schema("feedbackTextBox")]
    public sealed class FeedbackTextBoxShapeModel : TextBoxShapeModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<FeedbackTextBoxShapeModel>(deep);
        }

        /// <summary>
        /// Attribute: slideType
        /// </summary>
        [Schema("slideType")]
        public EnumValue<FeedbackSlideType> SlideType { get; set; } = DataModel.Enums.FeedbackSlideType.Blank;

        /// <summary>
        /// Attribute: title
        /// </summary>
        [Schema("title")]
        public BooleanValue IsTitle { get; set; } = false;

        /// <summary>
        /// Attribute: textSet
        /// </summary>
        [Schema("textSet")]
        public BooleanValue IsTextSet { get; set; } = false;

        /// <summary>
        /// Attribute: fontStyle
        /// </summary>
        [Schema("fontStyle")]
        public EnumValue<FontStyle> FontStyle { get; set; } = System.Drawing.FontStyle.Regular;

    }
}
