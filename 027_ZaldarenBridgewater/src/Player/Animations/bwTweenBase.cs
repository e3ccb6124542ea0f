using System;
using System.Xml.Serialization;
using Newtonsoft.Json;


namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Serializable base tween implementation.
    /// Provides common tween properties including duration and easing parameters.
    /// Serves as the base class for tween animations such as the alpha tween.
    /// </summary>
    public class bwTweenBase : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>Duration of the tween animation in milliseconds.</summary>
        private int m_nDuration;
        /// <summary>The type of easing applied to the animation.</summary>
        private eEasingType m_eEasingType = eEasingType.quadratic;
        /// <summary>The direction of easing applied to the animation.</summary>
        private eEasingDirection m_eEasingDir = eEasingDirection.easeinout;

        /// <summary>Default constructor.</summary>
        public bwTweenBase()
        {

        }

        /// <summary>
        /// Initializes tween with duration and easing parameters.
        /// </summary>
        /// <param name="nDuration">The animation duration in milliseconds.</param>
        /// <param name="eEasingType">The easing type for animation.</param>
        /// <param name="eEasingDir">The easing direction.</param>
        public bwTweenBase(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir)
        {
            // The duration is stored as given, with no range check, so zero or negative values are
            // kept as they are.
            m_nDuration = nDuration;
            m_eEasingType = eEasingType;
            m_eEasingDir = eEasingDir;
        }

        /// <summary>
        /// Gets or sets the duration of the tween animation in milliseconds.
        /// </summary>
        /// <value>The animation duration in milliseconds.</value>
        [XmlAttribute("duration")]
        public int Duration
        {
            get
            {
                return m_nDuration;
            }
            set
            {
                m_nDuration = value;
            }
        }

        /// <summary>
        /// Gets or sets the easing type applied to the animation.
        /// </summary>
        /// <value>The easing type.</value>
        [XmlAttribute("easing"), JsonProperty(PropertyName = "easing")]
        public eEasingType EasingType
        {
            get
            {
                return m_eEasingType;
            }
            set
            {
                m_eEasingType = value;
            }
        }

        /// <summary>
        /// Gets or sets the easing direction applied to the animation.
        /// </summary>
        /// <value>The easing direction.</value>
        [XmlAttribute("easingdir"), JsonProperty(PropertyName = "easingdir")]
        public eEasingDirection EasingDirection
        {
            get
            {
                return m_eEasingDir;
            }
            set
            {
                m_eEasingDir = value;
            }
        }

    }
}
