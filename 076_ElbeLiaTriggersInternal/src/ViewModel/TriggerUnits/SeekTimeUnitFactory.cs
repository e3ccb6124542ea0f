/*
 * Exposes the seek time as an ITargetTimeData value. The getter builds a proxy carrying absolute
 * seconds and relative time. The setter writes only one of them, chosen by the trigger's
 * UseRelativeTime flag.
 */
using System;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class SeekTimeUnitFactory : TriggerUnitFactory<ITargetTimeData>
    {
        protected override bool IsEventUnit => false;

        public SeekTimeUnitFactory(TriggerUnit<ITargetTimeData>.Factory factory) : base(factory)
        {
        }

        protected override ITargetTimeData Getter(ITrigger trigger)
        {
            // The bool result is ignored and the out value alone decides. A cue at 4000 ms gives
            // 4.0 seconds, and with no cue the stored TimeSeconds is used.
            SeekTimelineHelper.TryGetCuePoint(trigger, out var cuePoint);

            return new TargetDataProxy(cuePoint != null ? TimeSpan.FromMilliseconds(cuePoint.Time).TotalSeconds : trigger.SeekTimelineData.TimeSeconds, trigger.SeekTimelineData.RelativeTime);
        }

        protected override void Setter(ITargetTimeData value, ITrigger trigger)
        {
            // Relative mode stores only RelativeTime. Otherwise only TimeSeconds is written, and
            // the proxy's other fields are never read.
            if (trigger.SeekTimelineData.UseRelativeTime)
            {
                trigger.SeekTimelineData.RelativeTime = value.RelativeTime;
                return;
            }

            trigger.SeekTimelineData.TimeSeconds = value.TimeSeconds;
        }

        /// <summary>
        /// Value holder for the getter's result. Only the two times passed to the constructor are
        /// filled, and the other properties keep their defaults.
        /// </summary>
        private sealed class TargetDataProxy : ITargetTimeData, IXElementCreator
        {
            public Guid Target { get; set; }
            public double TimeSeconds { get; set; }
            public int CuePoint { get; set; }
            public bool UseVariableReference { get; set; }
            public double RelativeTime { get; set; }
            public SeekPlaybackState PlaybackState { get; set; }
            public bool ModifyPlaybackState { get; set; }
            public bool UseRelativeTime { get; set; }
            public ITriggerData TriggerData { get; set; }

            public TargetDataProxy(double timeSeconds, double relativeTime)
            {
                TimeSeconds = timeSeconds;
                RelativeTime = relativeTime;
            }

            /// <summary>
            /// Writing this proxy out as XML throws NotSupportedException.
            /// </summary>
            public System.Xml.Linq.XElement CreateXElement(IXWriter writer, System.Xml.Linq.XName name = null)
            {
                throw new NotSupportedException();
            }
        }
    }
}
