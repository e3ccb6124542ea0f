/*
 * Holds stage objects: it exposes the list, adds an object, finds one by tag, and flattens them.
 */
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public interface bwIObjectList
    {
        bwStageObjectList Objects { get; }
        void AddObject(bwStageObject stageObj);
        bwStageObject GetObject(object tag);
        void FlattenObjects();
    }
}
