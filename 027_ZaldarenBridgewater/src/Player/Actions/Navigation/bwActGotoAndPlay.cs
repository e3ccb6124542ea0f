/*
 * Serializable navigation action that holds an object reference, a target window id, a window type
 * and a link type, and records its target in a slide map. The link-type constructor chains to the
 * value-type one and then overwrites the window fields with its own arguments. AddSlideMapLink
 * strips _player., skips _parent and _this, and otherwise resolves _parent. steps against the
 * caller's absolute path before adding a bwSlideMapLink.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Bridgewater.Player.SlideMap;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Player Action for Goto and Play, which has the player file load a locator and
    /// optionally start playback.
    /// </summary>
    public sealed class bwActGotoAndPlay : bwActNavigation

    {
        public const string XML_NODE_NAME = "gotoplay";
        private bwValueRef m_oObjRef;
        private eSlideMapLinkType m_linkType;
        private eWndType m_eWndType;
        private string m_strWindowId = "_current";

        public bwActGotoAndPlay()
            : base()
        {
        }

        /// <summary>
        /// The chained call sets the window to _current and normal, and this body then replaces
        /// them with strTargetWindow and wndType, so these arguments win. The reference is always
        /// wrapped as eValueType.str.
        /// </summary>
        public bwActGotoAndPlay(string strObjRef,
                                eSlideMapLinkType linkType,
                                string strTargetWindow = "_current",
                                eWndType wndType = eWndType.normal)
            : this(strObjRef, eValueType.str, "_current", eWndType.normal)
        {
            m_linkType = linkType;
            m_strWindowId = strTargetWindow;
            m_eWndType = wndType;
        }

        public bwActGotoAndPlay(string strObjRef,
                                eValueType vtType = eValueType.str,
                                string strTargetWindow = "_current",
                                eWndType wndType = eWndType.normal)
            : base()
        {
            m_oObjRef = new bwValueRef(vtType, strObjRef);
            m_strWindowId = strTargetWindow;
            m_eWndType = wndType;
        }

        [XmlAttribute(AttributeName = "window")]
        [JsonProperty(PropertyName = "window")]
        public string TargetWindow
        {
            get { return m_strWindowId; }
            set { m_strWindowId = value; }
        }

        [XmlAttribute(AttributeName = "wndtype")]
        [JsonProperty(PropertyName = "wndtype")]
        public eWndType WindowType
        {
            get { return m_eWndType; }
            set { m_eWndType = value; }
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        /// <summary>
        /// XmlSerializer and Json.NET both honor ShouldSerialize methods, so LinkType is never
        /// written; after a round trip it holds the enum's default value.
        /// </summary>
        public bool ShouldSerializeLinkType()
        {
            return false;
        }
        public eSlideMapLinkType LinkType
        {
            get { return m_linkType; }
            set { m_linkType = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActGotoAndPlay;
            if (objOther == null)
                return false;

            // Only ObjectRef is compared, so actions that differ only in window, window type or
            // link type are equal.
            var bEqual = ((ObjectRef == objOther.ObjectRef));

            return bEqual;
        }

        public override int GetHashCode()
        {
            return (ObjectRef.GetHashCode());
        }

        public override void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            base.AddSlideMapLink(slideRef, absolutePath);

            // A null reference adds no link, but the base step has still run.
            if (ObjectRef != null)
            {
                var objRefValue = ObjectRef.Value;

                //remove player prefix
                if (objRefValue.StartsWith("_player.", StringComparison.Ordinal))
                {
                    // Replace removes every _player. occurrence, so _player.Intro.Slide1 becomes
                    // Intro.Slide1.
                    objRefValue = objRefValue.Replace("_player.", string.Empty);
                }
                else if (objRefValue == "_parent")
                {
                    //if we use _parent, then we can't create a link because we don't know what scene or group this is referring to (or if it is an instance)
                    return;
                }
                else if (objRefValue == "_this")
                {
                    return;
                }


                else
                {
                    var arrAbs = absolutePath.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                    var iArrAbsLen = arrAbs.Length;

                    // Each removed _parent. is eight characters long, so the length difference
                    // divided by eight counts them: _parent._parent.X leaves X with a count of 2.
                    var strNewValue = objRefValue.Replace("_parent.", string.Empty);
                    //determine number for parents (see how much was removed)
                    var iParentCount = (objRefValue.Length - strNewValue.Length) / "_parent.".Length;

                    //if this thing goes up to the parent, then that's the current scene/group
                    //but, then our new value is an empty string, unless we're an instance
                    if (strNewValue == "_parent")
                    {
                        // For _parent._parent, one _parent. is removed and _parent remains; it is
                        // cleared and counted as a second level, so against A.B.C the result is A.
                        // with a trailing dot.
                        strNewValue = string.Empty;
                        iParentCount++;
                    }

                    var stbNewValue = new StringBuilder();

                    // Keeps the first length-minus-count segments: path A.B.C with count 2 gives
                    // A., then X makes A.X. A count of 0 keeps the whole path, so Slide5 becomes
                    // A.B.C.Slide5, and a count above the length keeps no segments.
                    for (var i = 0; i < iArrAbsLen - iParentCount; i++)
                    {
                        stbNewValue.Append(arrAbs[i]);
                        stbNewValue.Append('.');
                    }
                    stbNewValue.Append(strNewValue);
                    objRefValue = stbNewValue.ToString();
                }

                var link = new bwSlideMapLink(objRefValue, LinkType, null);
                slideRef.AddSlideLink(link);
            }
        }
    }
}
