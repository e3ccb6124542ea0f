/*
 * Bundles a stage object, a player service and a slide into one argument object.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;

namespace Zaldaren.Design
{
    public class InitializeStageObjectArgs
    {
        public bwStageObject StageObject { get; }
        public IPlayerService Service { get; }
        public bwSlideBase Slide { get; }

        /// <summary>
        /// Stores each argument as given, without null checks; the properties have no setters.
        /// </summary>
        public InitializeStageObjectArgs(bwStageObject stageObject, IPlayerService service, bwSlideBase slide)
        {
            StageObject = stageObject;
            Service = service;
            Slide = slide;
        }
    }
}
