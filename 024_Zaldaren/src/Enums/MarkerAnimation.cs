using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Toggled marker animation setting
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Zaldaren.Design assembly
    /// </remarks>
    [LocalizableDescription("Zaldaren.Design.Shapes.MarkerAnimationInfo, Zaldaren.Design")]
    public enum MarkerAnimation
    {
        /// <summary>
        /// Default
        /// </summary>
        [XmlEnum("def")]
        Default = 0,

        /// <summary>
        /// None
        /// </summary>
        [XmlEnum("none")]
        None = 1,

        /// <summary>
        /// Swirl
        /// </summary>
        [XmlEnum("swrl")]
        Swirl = 2,

        /// <summary>
        /// Pulse
        /// </summary>
        [XmlEnum("plse")]
        Pulse = 3,

        /// <summary>
        /// Fade (the marker fades in; the animation that suits reduced motion)
        /// </summary>
        [XmlEnum("fade")]
        Fade = 4,

        /// <summary>
        /// Splash screen (the marker's ellipse is exported without its own fill and line setup)
        /// </summary>
        [XmlEnum("splsh")]
        SplashScreen = 5
    }
}
