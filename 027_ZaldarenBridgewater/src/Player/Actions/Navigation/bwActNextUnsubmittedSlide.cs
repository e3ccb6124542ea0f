/*
 * Navigation action that holds a quiz reference as a bwValueRef and adds an action-type entry to
 * the slide map. Equality and hashing use only that reference. AddSlideMapLink runs the base step
 * first and then records a link whose target is the node name and whose last argument is the
 * reference's value.
 */
using System;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.SlideMap;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Player Action for NextUnsubmittedSlide
    /// </summary>
    public sealed class bwActNextUnsubmittedSlide : bwActNavigation
    {
        public const string XML_NODE_NAME = "nextunsubmittedslide";
        private bwValueRef m_oObjRef;

        public bwActNextUnsubmittedSlide()
            : base()
        {
        }

        /// <summary>
        /// Has no explicit base call, which still runs the parameterless base constructor; the id
        /// is wrapped with eValueType.str unless another type is given.
        /// </summary>
        public bwActNextUnsubmittedSlide(string strQuizId,
                                eValueType vtType = eValueType.str)
        {
            m_oObjRef = new bwValueRef(vtType, strQuizId);
        }




        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActNextUnsubmittedSlide;
            if (objOther == null)
                return false;

            var bEqual = ObjectRef == objOther.ObjectRef;

            return bEqual;
        }

        public override int GetHashCode()
        {
            return ObjectRef.GetHashCode();
        }

        public override void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            base.AddSlideMapLink(slideRef, absolutePath);
            // Needs ObjectRef set, since its Value is read here; the parameterless constructor
            // leaves it null.
            slideRef.AddSlideLink(new bwSlideMapLink(XML_NODE_NAME, eSlideMapLinkType.action, ObjectRef.Value));
        }
    }
}
