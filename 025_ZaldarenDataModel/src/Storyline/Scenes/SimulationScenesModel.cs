/*
 * Collection model for simulation scenes that declares SimulationSceneModel as its only child
 * type. Like the scene model, it can be created empty or from an XElement with an optional writer
 * context, and its clone override passes this class as the type argument.
 */
using System.Xml.Linq;
using Zaldaren.DataModel.Design.Scenes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Scenes
{
    [ChildElementInfo(typeof(SimulationSceneModel))]
    [Schema("sceneLst")]
    public sealed class SimulationScenesModel : ScenesModel
    {
        public SimulationScenesModel()
        {
        }

        public SimulationScenesModel(XElement element, Zaldaren.Package.IModelWriterContext context = null)
            : base(element, context)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SimulationScenesModel>(deep);
        }
    }
}
