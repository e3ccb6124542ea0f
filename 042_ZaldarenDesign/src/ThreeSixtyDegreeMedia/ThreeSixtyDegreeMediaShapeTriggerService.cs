/*
 * Identifies and builds triggers that belong to 360 media markers by a fixed Guid in their custom
 * action data. The string data of that action data holds the marker id, and GetTargetShape uses it
 * to find the marker on a backing slide. The other helpers check whether a trigger's slide is a
 * backing slide and get the slide of that backing slide's image shape. Every lookup is
 * null-propagating, so missing links give false or null instead of throwing.
 */
using System;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia
{
    internal static class ThreeSixtyDegreeMediaShapeTriggerService
    {
        /// <summary>
        /// BuildCustomActionData and IsThreeSixtyDegreeMediaShapeTrigger must agree on this value;
        /// if it changes, triggers built with the old value are not recognized.
        /// </summary>
        private static readonly Guid MarkerGuid = new Guid("c666446d-9754-4c2f-91fb-38313d1660f7");

        internal static bool IsThreeSixtyDegreeMediaShapeTrigger(ITriggerBase trigger)
        {
            return trigger.Data?.CustomActionData?.Guid == MarkerGuid;
        }

        internal static bool IsSlideThreeSixtyDegreeMediaBackingSlide(ITriggerBase trigger)
        {
            return trigger.ITrigger?.Shapes?.Slide is ThreeSixtyDegreeMediaBackingSlide;
        }

        internal static ISlideBase GetThreeSixtyDegreeMediaImageSlide(ITriggerBase trigger)
        {
            // Returns null when the trigger's slide is not a backing slide or when it has no image
            // shape.
            return (trigger.ITrigger?.Shapes?.Slide as ThreeSixtyDegreeMediaBackingSlide)?.ImageShape?.Slide;
        }

        internal static ICustomActionData BuildCustomActionData(IThreeSixtyDegreeMediaMarker markerShape)
        {
            // Tags the action with the marker Guid, passes an empty string, and passes the
            // marker's MarkerId.
            return CustomActionDataCreator.Create(
                MarkerGuid,
                string.Empty,
                markerShape.MarkerId);
        }

        internal static ICustomActionData BuildButtonCustomActionData(IThreeSixtyDegreeMediaMarker markerShape)
        {
            // Uses the same Guid with the button's id; a marker without a button passes null.
            return CustomActionDataCreator.Create(
                MarkerGuid,
                string.Empty,
                markerShape.Button?.ButtonId);
        }

        internal static string GetMarkerId(ITriggerBase trigger)
        {
            return trigger.Data?.CustomActionData?.StringData;
        }

        internal static IShape GetTargetShape(ITriggerBase trigger)
        {
            // A marker is looked up only when the trigger's ITrigger is a Shape on a backing
            // slide; every other case returns null.
            return (trigger.ITrigger as Shape)?.Slide is ThreeSixtyDegreeMediaBackingSlide backingSlide
                ? backingSlide.FindThreeSixtyDegreeMediaMarker(GetMarkerId(trigger))
                : null;
        }
    }
}
