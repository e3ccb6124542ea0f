/*
 * Models one scene whose slide list is a MovieSlidesModel, with a sceneType attribute that
 * defaults to Scene and a collapse flag that defaults to false. It can be built empty or from an
 * existing XElement.
 */
using System;
using Zaldaren.DataModel.Design.Scenes;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.DataModel.Enums;
using System.Xml.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Scenes
{
    [ChildElementInfo(typeof(MovieSlidesModel))]
    [Schema("scene")]
    public class SimulationSceneModel : SceneModel<MovieSlidesModel>
    {
        /// <summary>
        /// Attribute: sceneType
        /// </summary>
        [Schema("sceneType")]
        public EnumValue<SceneType> SceneType { get; set; } = DataModel.Enums.SceneType.Scene;

        /// <summary>
        /// Attribute: collapse
        /// </summary>
        [Schema("collapse")]
        public BooleanValue Collapsed { get; set; } = false;

        public SimulationSceneModel()
        {
        }

        /// <summary>
        /// Property initializers run before the base constructor, so SceneType and Collapsed
        /// already hold their defaults when base(element, context) starts. The context argument may
        /// be left out, in which case null is passed on.
        /// </summary>
        public SimulationSceneModel(XElement element, Zaldaren.Package.IModelWriterContext context = null)
            : base(element, context)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SimulationSceneModel>(deep);
        }
    }
}
