/*
 * Display action tagged as navigation that shows a slide layer. It carries a duration, a
 * direction, an object reference and a hide-others setting, which is serialized as the hideothers
 * attribute.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Actions.Object;


namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
	/// <summary>
	/// Summary description for bwActShowSlideLayer.
	/// </summary>
	public sealed class bwActShowSlideLayer : bwActDisplay, IbwActNavigation
	{
        public const string XML_NODE_NAME = "show_slidelayer";
        private eSlideLayerHideOthersType m_oHideOthers;
		
        public bwActShowSlideLayer()
            : base()
		{
		}

        public bwActShowSlideLayer(int nTransType,
                                    int nDuration,
                                    int nDirection,
                                    string strObjRef,
                                    eValueType vtType = eValueType.str,
                                    eSlideLayerHideOthersType oHideOthers = eSlideLayerHideOthersType.never)
            : base(nDuration, nDirection, strObjRef, vtType)
		{
			// Assigns the inherited fields after the base call, so these values are what the
			// action holds.
			m_nDuration = nDuration;
			m_nDirection = nDirection;
            m_oHideOthers = oHideOthers;

			// A transition type of 0 forces the duration to 0, so (0, 500, ...) stores 0, while
			// any other type keeps 500; the type itself is not stored.
			if(nTransType == 0) // else no trans
				m_nDuration = 0;

            // Rebuilt after the base call, replacing whatever reference the base constructor
            // stored.
            m_oObjRef = new bwValueRef(vtType, strObjRef);
		}

        [XmlAttribute("hideothers")]
        public eSlideLayerHideOthersType HideOthers
        {
            get { return m_oHideOthers; }
            set { m_oHideOthers = value; }
        }
	}
}
