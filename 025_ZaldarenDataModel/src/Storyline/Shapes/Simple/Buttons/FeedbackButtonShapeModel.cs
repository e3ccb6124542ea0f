/*
 * A string-table button stored as feedBackBtn that records which feedback button it is, Continue
 * by default, alongside the inherited IsTextSet flag.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Shapes.Simple.Buttons
{
    [Schema("feedBackBtn")]
    public sealed class FeedbackButtonShapeModel : StringTableButtonShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<FeedbackButtonShapeModel>(deep);

        [Schema("type")]
        public EnumValue<FeedBackButtons> FeedbackButtonType { get; set; } = FeedBackButtons.Continue;
    }
}
