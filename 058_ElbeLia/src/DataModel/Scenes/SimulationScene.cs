/*
 * Closes the generic simulation scene over SimulationSceneModel to give a plain scene type, built
 * from a new or given model or through serialization.
 */
using System;
using System.Runtime.Serialization;
using ElbeLia.DataModel.Storyline;
using Zaldaren.DataModel.Storyline.Scenes;

namespace ElbeLia.DataModel.Scenes
{
    [Serializable]
    public sealed class SimulationScene : SimulationScene<SimulationSceneModel>
    {
        /// <summary>
        /// Starts from a new, empty model.
        /// </summary>
        internal SimulationScene() : base(new SimulationSceneModel())
        {

        }

        internal SimulationScene(SimulationSceneModel model) : base(model)
        {
        }

        #region Serialization

        SimulationScene(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
