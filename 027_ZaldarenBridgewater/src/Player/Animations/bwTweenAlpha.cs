using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Serializable alpha tween animation implementation.
    /// Extends tween base class with alpha-specific segment lists for alpha transparency animations.
    /// </summary>
    public sealed class bwTweenAlpha : bwTweenBase
    {
        /// <summary>XML element name for alpha tween serialization.</summary>
        public const string XML_NODE_NAME = "alpha";
        /// <summary>List of alpha segments defining the animation path.</summary>
        private List<bwAlphaSegment> m_lPath;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public bwTweenAlpha()
            : base()
        {
            // The path list is always created, so a new tween has an empty list rather than null
            // until it is assigned.
            m_lPath = new List<bwAlphaSegment>();
        }

        /// <summary>
        /// Initializes alpha tween with duration and easing parameters.
        /// </summary>
        /// <param name="timeSpan">The animation duration as TimeSpan.</param>
        /// <param name="eEasingType">The easing type for animation.</param>
        /// <param name="eEasingDir">The easing direction.</param>
        public bwTweenAlpha(TimeSpan timeSpan, eEasingType eEasingType, eEasingDirection eEasingDir)
            : this((int)timeSpan.TotalMilliseconds, eEasingType, eEasingDir)
        {
        }

        /// <summary>
        /// Initializes alpha tween with specified duration and easing parameters.
        /// </summary>
        /// <param name="nDuration">The animation duration in milliseconds.</param>
        /// <param name="eEasingType">The easing type for animation.</param>
        /// <param name="eEasingDir">The easing direction.</param>
        public bwTweenAlpha(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir)
            : base(nDuration, eEasingType, eEasingDir)
        {
            // Duration, easing type and direction are stored by the base constructor before this
            // list is created.
            m_lPath = new List<bwAlphaSegment>();
        }

        /// <summary>
        /// Gets or sets the list of alpha segments defining the animation path.
        /// </summary>
        /// <value>The list of alpha segments.</value>
        [System.Xml.Serialization.XmlArray("path")]
        [System.Xml.Serialization.XmlArrayItem(typeof(bwAlphaSegment), ElementName="segment")]
        [JsonProperty(PropertyName = "path")]
        public List<bwAlphaSegment> Segments
        {
            get
            {
                return m_lPath;
            }
            // The setter accepts any list, including null, and replaces the one created by the
            // constructor.
            set
            {
                m_lPath = value;
            }
        }

    }
}
