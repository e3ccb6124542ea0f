/*
 * Describes a text-field stage object with accessibility-type and default-action settings. Its
 * event check widens the base set of supported events with four link events. Its default-action
 * flag reads as true until something sets it.
 */
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Links;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Object behind what is commonly seen as a label/text in actual slides.
    /// </summary>
    public sealed class bwObjText : bwStageObject, bwIAccType, bwIAccessibility, bwIDefaultAction
    {
        public const string XML_NODE_NAME = "textfield";

        private string m_strDefaultAction = "";
        private eAccType m_eAccType = eAccType.text;
        /// <summary>
        /// Nullable so that "never set" can be told apart from an explicit false; the property maps
        /// null to true.
        /// </summary>
        private bool? calculateDefaultAction;

        public bwObjText()
        {
        }

        public bwObjText(string strId,
            int nXPos,
            int nYPos,
            int nWidth,
            int nHeight,
            int nDepth,
            bool bResume = false) : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            // Do nothing
        }

        /// <summary>
        /// The base answer wins when it accepts the event. Otherwise the runtime type must equal
        /// one of the four link event types exactly, so a subclass of them is not accepted here.
        /// </summary>
        public override bool IsEventSupported(bwEvent evt)
        {
            bool bIsSupported = base.IsEventSupported(evt);

            if (!bIsSupported)
            {
                Type t = evt.GetType();

                bIsSupported = t == typeof(bwEvtLinkRelease) ||
                               t == typeof(bwEvtLinkPress) ||
                               t == typeof(bwEvtLinkRollover) ||
                               t == typeof(bwEvtLinkRollout);
            }

            return bIsSupported;
        }

        [XmlAttribute("acctype")]
        public eAccType AccType
        {
            get => m_eAccType;
            set => m_eAccType = value;
        }

        [XmlAttribute("defaultaction")]
        public string DefaultAction
        {
            get => m_strDefaultAction;
            set => m_strDefaultAction = value;
        }

        /// <summary>
        /// Kept out of XML, so after XML deserialization it reads true unless code sets it.
        /// </summary>
        [XmlIgnore]
        public bool CalculateDefaultAction
        {
            get => calculateDefaultAction ?? true;
            set => calculateDefaultAction = value;
        }
    }
}
