/*
 * Defines the question draw scene as a simulation scene named qm-question-draw-scene; the XElement
 * constructor leaves all loading to SimulationSceneModel, and cloning keeps the concrete type.
 */
using System.Xml.Linq;


namespace Zaldaren.DataModel.Storyline.Quiz
{
    [Schema("qm-question-draw-scene")]
    public sealed class QuestionDrawSceneModel : Scenes.SimulationSceneModel
    {
        public QuestionDrawSceneModel()
        {
        }

        public QuestionDrawSceneModel(XElement element, Zaldaren.Package.IModelWriterContext context = null) 
            : base(element, context)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionDrawSceneModel>(deep);
        }
    }
}
