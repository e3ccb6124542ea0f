
/*
 * Action sub-frame shape: a flashback video shape that inherits the video Properties element and
 * also carries an action element. The action element holds media triggers, a recording rectangle
 * and pause settings.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [ChildElementInfo(typeof(ActionSubFrameActionModel))]
    [Schema("actSubFrm")]
    public sealed class ActionSubFrameShapeModel : FlashbackVideoShapeModel
    {
        /// <summary>
        /// Element: action
        /// </summary>
        public  ActionSubFrameActionModel Action
        {
            get => GetElement<ActionSubFrameActionModel>();
            set => SetElement(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ActionSubFrameShapeModel>(deep);
        }

    }
}
