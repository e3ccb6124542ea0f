/*
 * Base scene list for Storyline, named sceneLst, with SimulationSceneModel declared as its child
 * type; it is unsealed, QuizMakerScenesModel derives from it, and its constructors defer to
 * ScenesModel.
 */
using System.Xml.Linq;


using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Scenes
{
    [ChildElementInfo(typeof(SimulationSceneModel))]
    [Schema("sceneLst")]
    public class StorylineScenesModel : Design.Scenes.ScenesModel
    {
        public StorylineScenesModel()
        {
        }

        public StorylineScenesModel(XElement element, Zaldaren.Package.IModelWriterContext context = null) 
            : base(element, context)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<StorylineScenesModel>(deep);
        }
    }
}
