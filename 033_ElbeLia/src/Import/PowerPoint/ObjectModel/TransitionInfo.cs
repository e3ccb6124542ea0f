/*
 * Reads a slide's transition settings from one XML node: advance on click or after a time, the
 * hidden flag, the entry effect, the sound effect type and the duration. The entry effect is kept
 * private, and PowerPointTypeConverter turns it into a transition object each time SlideTransition
 * is read.
 */
using System;
using System.Xml;
using Zaldaren.Design.Transitions;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    internal sealed class TransitionInfo
    {
        public bool AdvanceOnClick { get; private set; }

        public bool AdvanceOnTime { get; private set; }

        public float AdvanceTime { get; private set; }

        private PpEntryEffect PpEntryEffect { get; set; }

        public bool Hidden { get; private set; }

        private PpSoundEffectType PpSoundEffectType { get; set; }
        
        public ITransition SlideTransition =>
            PowerPointTypeConverter.GetTransitionFromPowerPointTransitionInfo(PpEntryEffect);

        /// <summary>
        /// Treats the stored duration as seconds, so 0.75 gives 750 ms. PpTransitionDuration is
        /// publicly settable, so a later change shows up here.
        /// </summary>
        public TimeSpan SlideTransitionDuration => TimeSpan.FromSeconds(PpTransitionDuration);

        public float PpTransitionDuration { get; set; }

        public TransitionInfo(XmlNode transitionNode)
        {
            AdvanceOnClick = XmlParser.ParseChildNodeAsBool(transitionNode, "AdvanceOnClick");
            AdvanceOnTime = XmlParser.ParseChildNodeAsBool(transitionNode, "AdvanceOnTime");
            AdvanceTime = XmlParser.ParseChildNodeAsFloat(transitionNode, "AdvanceTime");
            PpEntryEffect = (PpEntryEffect)XmlParser.ParseChildNodeAsInt(transitionNode, "EntryEffect");
            Hidden = XmlParser.ParseChildNodeAsBool(transitionNode, "Hidden");
            PpSoundEffectType = (PpSoundEffectType)XmlParser.ParseChildNodeAsInt(transitionNode, "SoundEffectType");
            PpTransitionDuration = XmlParser.ParseChildNodeAsFloat(transitionNode, "Duration");
        }
    }
}
