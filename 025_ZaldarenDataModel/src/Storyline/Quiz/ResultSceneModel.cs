using System.Xml.Linq;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    /// <summary>
    /// Result scenes serialize under their own element name rather than the simulation scene one.
    /// </summary>
    [Schema("qm-result-scene")]
    public sealed class ResultSceneModel : Scenes.SimulationSceneModel
    {
        public ResultSceneModel()
        {
        }

        /// <summary>
        /// Loads from an existing element; context may be null.
        /// </summary>
        public ResultSceneModel(XElement element, Zaldaren.Package.IModelWriterContext context = null)
            : base(element, context)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ResultSceneModel>(deep);
        }
    }
}
