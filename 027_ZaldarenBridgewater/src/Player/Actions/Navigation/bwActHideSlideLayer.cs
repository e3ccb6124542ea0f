/*
 * Display action tagged as navigation that hides a slide layer, configured by a duration, a
 * direction and an object reference.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Actions.Object;


namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Summary description for bwActHideSlideLayer.
    /// </summary>
    public sealed class bwActHideSlideLayer : bwActDisplay, IbwActNavigation
    {
        public const string XML_NODE_NAME = "hide_slidelayer";

        public bwActHideSlideLayer()
            : base()
        {
        }

        public bwActHideSlideLayer(int nDuration,
                                    int nDirection,
                                    string strObjRef,
                                    eValueType vtType = eValueType.str)
            : base(nDuration, nDirection, strObjRef, vtType)
        {
            // Assigns the inherited fields again after the base constructor and rebuilds the
            // reference as a new bwValueRef, so the action holds these values.
            m_nDuration = nDuration;
            m_nDirection = nDirection;
            m_oObjRef = new bwValueRef(vtType, strObjRef);
        }

    }
}
