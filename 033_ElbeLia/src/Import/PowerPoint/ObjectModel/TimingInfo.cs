using System;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    ///   Represents shape timing info.
    /// </summary>
    internal sealed class TimingInfo
    {
        /// <summary>
        ///   Time, in milliseconds, of when an animation will initiate after the trigger action.
        /// </summary>
        private readonly float start;

        /// <summary>
        ///   Gets the time, in milliseconds, of when an animation will initiate after the trigger action.
        /// </summary>
        public float Start => start > 0f ? start : 0.0f;
        
        /// <summary>
        /// Gets the duration, in milliseconds, of the animation.
        /// </summary>
        public TimeSpan Duration { get; private set; }
        
        /// <summary>
        /// Gets whether the animation will begin slowly and accelerate, and is based on a percentage of 
        /// the animation’s total duration.
        /// </summary>
        public bool Accelerate { get; private set; }

        /// <summary>
        /// Gets whether the object will return to its default start position once the animation has ended.
        /// </summary>
        public bool AutoReverse { get; private set; }
        
        /// <summary>
        ///   Gets whether the animation will begin quickly and decelerate, is based as a percentage of the animation’s
        ///   total duration.
        /// </summary>
        public bool Decelerate { get; private set; }
        /// <summary>
        /// Gets the number of times the animation will repeat itself.
        /// </summary>
        public int RepeatCount { get; private set; }

        /// <summary>
        /// Gets the duration, in seconds, the animation will repeat.
        /// </summary>
        public int RepeateDuration { get; private set; }
        
        /// <summary>
        ///   Gets whether the animation restart will occur during animation play. 
        /// </summary>
        public bool Restart { get; private set; }

        /// <summary>
        /// Parsed from RewindAtEnd and reported without any change.
        /// </summary>
        public bool RewindAtEnd { get; private set; }

        /// <summary>
        /// Gets whether the time before the animation will end will be slower and smoother.
        /// </summary>
        public bool SmoothEnd { get; private set; }
        /// <summary>
        /// Gets whether the time before the animation will begin will be slower then the
        /// actual animation, which will make the starting point smoother.
        /// </summary>
        public bool SmoothStart { get; private set; }
        
        /// <summary>
        ///   Gets whether the animation will be linear under the Uniform setting,
        ///   or exponential under the Exponential setting.
        /// </summary>
        public bool Speed { get; private set; }

        /// <summary>
        /// Gets the message that binds a trigger to a cetain type.
        /// </summary>
        public MsoAnimTriggerType MsoAnimTriggerType { get; private set; }

        /// <summary>
        ///   Gets the time, in milliseconds, an animation will initiate after a trigger.
        /// </summary>
        public float TriggerDelayTime { get; private set; }

        /// <summary>
        ///   Gets the shape ID of the shape that contains the original trigger.
        /// </summary>
        public int TriggerShapeID { get; private set; }


        /// <summary>
        /// A negative Start is stored as it is, but the Start property reports it as zero.
        /// </summary>
        public TimingInfo(XmlNode timingNode)
        {
            start = XmlParser.ParseChildNodeAsFloat(timingNode, "Start");
            // Duration is read in seconds and clamped to one second below TimeSpan.MaxValue,
            // because FromSeconds throws on larger values.
            double duration = XmlParser.ParseChildNodeAsFloat(timingNode, "Duration");

            // To prevent runtime timespan overflow errors
            var maxTimeSpan = TimeSpan.MaxValue;
            Duration = TimeSpan.FromSeconds(Math.Min(duration, maxTimeSpan.TotalSeconds - 1));
            
            Accelerate = XmlParser.ParseChildNodeAsBool(timingNode, "Accelerate");
            AutoReverse = XmlParser.ParseChildNodeAsBool(timingNode, "AutoReverse");
            Decelerate = XmlParser.ParseChildNodeAsBool(timingNode, "Decelerate");
            RepeatCount = XmlParser.ParseChildNodeAsInt(timingNode, "RepeatCount");
            Restart = XmlParser.ParseChildNodeAsBool(timingNode, "Restart");
            RewindAtEnd = XmlParser.ParseChildNodeAsBool(timingNode, "RewindAtEnd");
            SmoothEnd = XmlParser.ParseChildNodeAsBool(timingNode, "SmoothEnd");
            SmoothStart = XmlParser.ParseChildNodeAsBool(timingNode, "SmoothStart");

            MsoAnimTriggerType = (MsoAnimTriggerType)XmlParser.ParseChildNodeAsInt(timingNode, "TriggerType");
            TriggerShapeID = XmlParser.ParseChildNodeAsInt(timingNode, "TriggerShapeID");
            TriggerDelayTime = XmlParser.ParseChildNodeAsFloat(timingNode, "TriggerDelayTime");
        }
    }
}
