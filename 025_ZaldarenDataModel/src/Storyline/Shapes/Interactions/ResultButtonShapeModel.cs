/*
 * A string-table button stored as rsltBtn that adds a result button type, defaulting to
 * ReviewQuiz, and inherits the IsTextSet flag from StringTableButtonShapeModel.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("rsltBtn")]
    public sealed class ResultButtonShapeModel : Simple.Buttons.StringTableButtonShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<ResultButtonShapeModel>(deep);

        [Schema("btnType")]
        public EnumValue<ResultButtons> ResultButtonType { get; set; } = ResultButtons.ReviewQuiz;
    }
}
