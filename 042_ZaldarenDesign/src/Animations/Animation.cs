/*
 * Base for shape animations that keeps timing, text-level and easing settings and moves them
 * between three forms: XML elements through CreateXElement and ReadXElement, SerializationInfo
 * entries through GetObjectData and SetObjectData, and undo history snapshots, which Save and
 * Restore build on the SerializationInfo path. Derived classes supply the element name, animation
 * type and ShapeAnimation, and can override the virtual read and write methods. CreateAnimation
 * stamps an id, exit flag and publish duration onto the same instance, and the explicit IAnimation
 * members then report them.
 */
using Xml = System.Xml.Linq;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Ai;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations
{
    /// <summary>
    /// The <see cref="Animation"/> abstract class.
    /// </summary>
    /// <seealso cref="IAnimation"/>
    /// <seealso cref="IShapeAnimation"/>
    public abstract class Animation : IShapeAnimation
    {
        /// <summary>
        /// Element name that CreateXElement gives the root of this animation's XML.
        /// </summary>
        public abstract XName XName { get; }

        #region IAnimation Members

        string IAnimation.Id => this.id;
        /// <summary>
        /// Reports the duration passed to CreateAnimation once it has been called, otherwise the
        /// editable Duration; after CreateAnimation(id, 2 s) this returns 2 s while Duration can
        /// still hold its 750 ms default.
        /// </summary>
        TimeSpan IAnimation.Duration => this.publishDuration ?? this.Duration;

        public abstract AnimationType AnimationType { get; }

        public EasingType EasingType
        {
            get => this.easingType;
            protected set => this.easingType = value;
        }

        public EasingDirection EasingDirection
        {
            get => this.easingDirection;
            protected set => this.easingDirection = value;
        }

        public bool RelativeStartPoint
        {
            get => this.relativeStartPoint;
            protected set => this.relativeStartPoint = value;
        }

        public bool Exit { get; private set; }

        public virtual bool IsMotionPath => false;

        bool IAnimation.AllowFullMaskUsage => true;
        public TimeSpan Duration { get; set; }
        bool IAnimation.ShowUntilEnd => true;

        AnimationAfterEffect IAnimation.AnimationAfterEffect => AnimationAfterEffect.Remove;
        bool IAnimation.AnimateTextInReverse => false;

        AnimateByLevel IAnimation.BuildByLevelEffect => this.Level;
        Color IAnimation.DimColor => Color.Empty;

        bool IAnimation.IsEmphasis => false;

        AnimationTextUnitEffect IAnimation.AnimationTextUnitEffect => AnimationTextUnitEffect.None;

        #endregion

        #region Public Properties

        public AnimateByLevel Level { get; set; }

        public AiAnimationGenerationData? AnimationGenerationData { get; set; }

        public abstract ShapeAnimation ShapeAnimation { get; }

        #endregion

        #region Private Fields

        /// <summary>
        /// Cubic is set by the field initializer, so it also applies to instances read from XML
        /// whose element has no easingType attribute.
        /// </summary>
        private EasingType easingType = EasingType.Cubic;
        // ReSharper disable once InconsistentNaming
        private EasingDirection easingDirection;
        private bool relativeStartPoint;
        // ReSharper disable once InconsistentNaming
        private string id;
        // ReSharper disable once InconsistentNaming
        private TimeSpan? publishDuration;

        #endregion

        #region Constructors

        /// <summary>
        /// New animations start at 750 ms, animate text by all levels and have an empty id; the
        /// easing direction keeps its enum default.
        /// </summary>
        protected Animation()
        {
            this.id = string.Empty;
            this.Duration = TimeSpan.FromMilliseconds(750);
            this.Level = AnimateByLevel.AnimateTextByAllLevels;
        }

        /// <summary>
        /// Copies duration, level and both easing settings; the generation data goes through
        /// ObjectCloner.CloneMember with the given options.
        /// </summary>
        protected Animation(Animation other, CopyOptions copyOptions)
        {
            this.Duration = other.Duration;
            this.Level = other.Level;
            this.easingDirection = other.easingDirection;
            this.easingType = other.easingType;
            this.AnimationGenerationData = ObjectCloner.CloneMember(other.AnimationGenerationData, copyOptions);
        }

        /// <summary>
        /// ReadXElement is virtual, so a derived override runs from here before the derived
        /// constructor's own body.
        /// </summary>
        protected Animation(XElement xelement, IXContext context)
        {
            this.ReadXElement(xelement, context);
        }

        #endregion

        /// <summary>
        /// Sets the publish-time values on this instance and returns it, so a second call
        /// overwrites the id, exit flag and duration set by the first.
        /// </summary>
        public IAnimation CreateAnimation(string id, TimeSpan duration, bool exit = false)
        {
            this.id = id;
            this.Exit = exit;
            this.publishDuration = duration;
            return this;
        }

        /// <summary>
        /// Appends this animation's element, built with a null writer and name, as a child of the
        /// given element.
        /// </summary>
        void IShapeAnimation.WriteToElement(XElement element) => element.Add(this.CreateXElement(null, null));

        #region XSerialization Members

        /// <summary>
        /// Writes the duration and the three enum settings as attributes, and adds a generation
        /// data child only when one is set; the TimeSpan is written in XmlConvert form, so 750 ms
        /// becomes PT0.75S.
        /// </summary>
        public virtual XElement CreateXElement(IXWriter writer, XName name)
        {
            var xml = new XElement(
                this.XName,
                new XAttribute("dur", this.Duration), 
                EnumValue.ToXAttribute("lvl", this.Level),
                EnumValue.ToXAttribute("easingDir", this.easingDirection),
                EnumValue.ToXAttribute("easingType", this.easingType));

            if (this.AnimationGenerationData != null)
            {
                xml.Add(this.AnimationGenerationData.ToXElement("animationGenerationData"));
            }

            return xml;
        }

        public virtual void ReadXElement(XElement xelement, IXContext context)
        {
            // dur is required because the explicit TimeSpan conversion throws when the attribute
            // is missing; easingDir and easingType are optional and keep their current values when
            // absent.
            this.Duration = (TimeSpan)xelement.Attribute("dur");
            this.Level = xelement.Attribute<AnimateByLevel>("lvl");

            if (xelement.HasAttribute("easingDir"))
            {
                this.easingDirection = xelement.Attribute<EasingDirection>("easingDir");
            }
            if (xelement.HasAttribute("easingType"))
            {
                this.easingType = xelement.Attribute<EasingType>("easingType");
            }

            // The generation data is replaced only when the child element exists; otherwise the
            // property keeps the value it had.
            if (xelement.HasElement("animationGenerationData"))
            {
                this.AnimationGenerationData = new AiAnimationGenerationData(xelement.Element("animationGenerationData"));
            }
        }

        #endregion

        #region ISerializable Members

        protected Animation(SerializationInfo info, StreamingContext context)
        {
            this.SetObjectData(info, context);
        }

        /// <summary>
        /// Stores the generation data as its JSON string, or null when none is set; SetObjectData
        /// parses that string back.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("duration", this.Duration);
            info.AddValue("level", this.Level);
            info.AddValue("easingDir", this.easingDirection);
            info.AddValue("easingType", this.easingType);
            info.AddValue("animationGenerationData", this.AnimationGenerationData?.AnimationJson);
        }

        /// <summary>
        /// Hands every stored entry, one at a time, to the virtual overload below, so a derived
        /// override sees each entry as well.
        /// </summary>
        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            var converter = info.GetConverter();

            var items = info.GetEnumerator();
            while (items.MoveNext())
            {
                this.SetObjectData(items.Current, converter, context);
            }
        }

        /// <summary>
        /// Handles one entry and returns true when it matched a name this class knows, false
        /// otherwise; the checks run in order and the first match ends the call.
        /// </summary>
        protected virtual bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            object o;

            var timeSpan = this.Duration;
            if (entry.GetTimeSpan(c, "duration", ref timeSpan))
            {
                this.Duration = timeSpan!;
                return true;
            }

            if ((o = entry.GetValue("level")) is not null)
            {
               Level = (AnimateByLevel) o;
               return true;
            }
            
            if ((o = entry.GetValue("easingDir")) is not null)
            {
                this.easingDirection = (EasingDirection)o;
                return true;
            }

            if ((o = entry.GetValue("easingType")) is not null)
            {
                this.easingType = (EasingType)o;
                return true;
            }

            // Matched by name alone: a stored null clears AnimationGenerationData, and a string is
            // parsed into a new instance.
            if (entry.Name == "animationGenerationData")
            {
                o = entry.Value;
                this.AnimationGenerationData = o is null ? null : new AiAnimationGenerationData((string)o);
                return true;
            }

            return false;
        }
        #endregion

        #region IHistoryData Members

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this);
        }

        /// <summary>
        /// Replays the snapshot's entries through SetObjectData, with the state itself passed as
        /// the streaming context's additional data.
        /// </summary>
        public void Restore(IHistoryState state)
        {
            this.SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        }

        #endregion
    }
}
