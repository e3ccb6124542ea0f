/*
 * Declares the whole animation state of one shape: an entrance, an exit, emphasis animations and
 * motion paths. For each side there are nullable level, duration and direction values, along with
 * per-effect options for split, wipe, mask, wheel, random bars, zoom, spin and float. Readers must
 * therefore handle a missing value for each of these. Copying, pasting, history and XML writing
 * act on the whole set.
 */
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Animations
{
    public interface IShapeAnimations 
        : IHistoryData, ISerializable, 
            IAssignData, IXElementCreator
    {
        IShape Shape { get; set; }
        IShapeAnimation Entrance { get; set; }
        /// <summary>
        /// Read-only, unlike Entrance, which is set as a whole IShapeAnimation.
        /// </summary>
        ShapeAnimation EntranceShapeAnimation { get; }
        AnimateByLevel? EntranceLevel { get; set; }
        TimeSpan? EntranceDuration { get; set; }
        Direction? EntranceDirection { get; set; }
        IShapeAnimation Exit { get; set; }
        ShapeAnimation ExitShapeAnimation { get; }
        AnimateByLevel? ExitLevel { get; set; }
        TimeSpan? ExitDuration { get; set; }
        Direction? ExitDirection { get; set; }
        IEmphasisAnimationCollection EmphasisAnimations { get; }
        bool HasMotionPaths { get; }
        IList<IMotionPath> MotionPaths { get; }
        /// <summary>
        /// From here on, every effect option comes as an Entrance and Exit pair of nullable values,
        /// one for each side.
        /// </summary>
        SplitDirection? EntranceSplitAnimationSplitDirection { get; set; }
        SplitDirection? ExitSplitAnimationSplitDirection { get; set; }
        WipeDirection? EntranceWipeAnimationWipeDirection { get; set; }
        WipeDirection? ExitWipeAnimationWipeDirection { get; set; }
        ShapeMaskDirection? EntranceShapeMaskAnimationShapeMaskDirection { get; set; }
        ShapeMaskDirection? ExitShapeMaskAnimationShapeMaskDirection { get; set; }
        ShapeMask? EntranceShapeMaskAnimationShapeMask { get; set; }
        ShapeMask? ExitShapeMaskAnimationShapeMask { get; set; }
        SpokeCount? EntranceWheelAnimationSpokeCount { get; set; }
        SpokeCount? ExitWheelAnimationSpokeCount { get; set; }
        RandomBarsDirection? EntranceRandomBarsAnimationRandomBarsDirection { get; set; }
        RandomBarsDirection? ExitRandomBarsAnimationRandomBarsDirection { get; set; }
        VanishingPoint? EntranceZoomAnimationVanishingPoint { get; set; }
        VanishingPoint? ExitZoomAnimationVanishingPoint { get; set; }
        SpinDirection? EntranceSpinAnimationSpinDirection { get; set; }
        SpinDirection? ExitSpinAnimationSpinDirection { get; set; }
        SpinAmount? EntranceSpinAnimationSpinAmount { get; set; }
        SpinAmount? ExitSpinAnimationSpinAmount { get; set; }
        FloatDirection? EntranceFloatAnimationFloatDirection { get; set; }
        FloatDirection? ExitFloatAnimationFloatDirection { get; set; }

        void SetAnimationState(PainterState animationState);
        void CopyFrom(IShapeAnimations source);
        /// <summary>
        /// Both add methods take a player stage object and an effect id string with an optional
        /// duration, and they return a string.
        /// </summary>
        string AddEntranceAnimation(bwStageObject stageObject, string effectId, TimeSpan? duration = null);
        string AddExitAnimation(bwStageObject stageObject, string effectId, TimeSpan? duration = null);
        /// <summary>
        /// Unlike IShapeAnimation.WriteToElement, this overload also takes an IXWriter.
        /// </summary>
        void WriteToElement(IXWriter writer, XElement element);
        void MakeDirty();
        void Paste();
    }
}
