using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using ElbeLia.Import.PowerPoint.OpenXml;

namespace ElbeLia.Import.PowerPoint.Animations
{
    internal sealed class TimingCondition
    {
        /// <summary>
        /// Returns a zero-delay, non-triggered condition whenever a start condition cannot be
        /// expressed, so the effect then runs immediately after the previous one.
        /// </summary>
        public static TimingCondition FromCommonTimeNode(TimeNodeValues inheritedNodeType, CommonTimeNode? commonTimeNode)
        {
            // First combine all the delays of the conditions together
            var totalDelay = 0U;
            // Check for a condition that is not a simple run after previous
            // PowerPoint offers a lot of different types of conditions.
            // Only a few of them are imported:
            // - Some of the more complex onbegin conditions can't be expressed in Storyline
            //   (onbegin+~345:onbegin+~432...)
            // - Only an event on one specified shape is mapped (targetElement could also be
            //   a tab control in PowerPoint(http://www.datypic.com/sc/ooxml/e-p_cond-2.html)
            // - repeatCount is not mapped at all (http://www.datypic.com/sc/ooxml/a-p_repeatCount-2.html)
            long? shapeId = null;
            // A missing node or start condition list gives no conditions, which yields a plain run
            // with zero delay.
            var conditions = commonTimeNode?.StartConditionList?.Elements<Condition>().ToList();
            if (conditions is not null)
            {
                foreach (var condition in conditions)
                {
                    // Conditions that simply run after the previous one only contribute their delay
                    var triggerEvent = condition.Event.Nullable();
                    if (triggerEvent is null or TriggerEventValues.OnBegin)
                    {
                        continue;
                    }
                    switch (triggerEvent)
                    {
                        case TriggerEventValues.OnClick:
                            // The event must come from a shape
                            var shapeIdString = condition.TargetElement?.ShapeTarget?.ShapeId?.Nullable();
                            if (long.TryParse(shapeIdString, out var tmpShapeId))
                            {
                                shapeId = tmpShapeId;
                                // Only the last shape event found is kept when several conditions
                                // name a shape.
                                continue;
                            }
                            PowerPointImportLog.AssertFail($"Cannot get shape ID");
                            return new TimingCondition(0U, false);
                        default:
                            return new TimingCondition(0U, false);
                    }
                }

                // If we didn't return earlier because we had a condition we don't support, we know that all conditions are simple
                // delay conditions. Calculate total delay.
                foreach (var condition in conditions)
                {
                    if (condition.Delay != null)
                    {
                        // delay (possible attribute of timing condition)
                        // the delay is not always an integer (http://www.datypic.com/sc/ooxml/a-p_delay-1.html)
                        if (uint.TryParse(condition.Delay.Nullable(), out uint currentDelay))
                        {
                            // Delays of all conditions add up; for example delays of 500 and 250
                            // give a run delay of 750.
                            totalDelay += currentDelay;
                        }
                        else
                        {
                            // In the main sequence or a click paragraph an unparsable delay waits for the next click
                            if (inheritedNodeType is TimeNodeValues.MainSequence or TimeNodeValues.ClickParagraph)
                            {
                                return new TimingCondition(0, true);
                            }

                            if (inheritedNodeType == TimeNodeValues.InteractiveSequence)
                            {
                                return new TimingCondition(0, false);
                            }

                            PowerPointImportLog.AssertFail($"Unexpected delay text");
                            return new TimingCondition(0, false);
                        }
                    }
                }
            }
            return new TimingCondition(totalDelay, false, shapeId);
        }

        public uint RunDelay { get; }

        /// <summary>
        /// Event-triggered effects have no fixed delay, so the delay is hidden whenever a click or
        /// shape event starts the effect.
        /// </summary>
        public uint? EffectiveRunDelay => this.TriggeredByEvent ? null : this.RunDelay;

        public bool TriggeredByNextClick { get; }

        public long? TriggeringShapeId { get; }

        public bool TriggeredByShapeClickEvent => this.TriggeringShapeId != null;

        /// <summary>
        /// True for either the next click or a click event on a specific shape.
        /// </summary>
        public bool TriggeredByEvent => this.TriggeredByNextClick || this.TriggeredByShapeClickEvent;

        public TimingCondition(uint runDelay, bool triggeredByNextClick, long? triggeringShapeId = null)
        {
            this.RunDelay = runDelay;
            this.TriggeredByNextClick = triggeredByNextClick;
            this.TriggeringShapeId = triggeringShapeId;
        }
    }
}
