/*
 * Pairs a stage object with an untyped context object; both properties are freely settable.
 */
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

namespace Zaldaren.Design
{
    public class StageObjectWrapper
    {
        public bwStageObject StageObject { get; set; }

        public object StageObjectContext { get; set; }

    }
}
