/*
 * Serializable action that references a slide through a bwValueRef, written as objref in XML and
 * objRef in JSON, with equality and hashing on that reference.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Player Action for Print Slide, which has the player
    /// print the referenced slide.
    /// </summary>
    public sealed class bwActPrintSlide : bwAction
    {
        public const string XML_NODE_NAME = "print_slide";

        /// <summary>
        /// Leaves ObjectRef null until a serializer or caller sets it, and GetHashCode needs it
        /// set.
        /// </summary>
        public bwActPrintSlide()
            : base()
        {

        }

        public bwActPrintSlide(string strObjRef)
            : base()
        {
            // Always wraps the id as eValueType.str, because this constructor has no value-type
            // parameter.
            ObjectRef = new bwValueRef(eValueType.str, strObjRef);
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef { get; set; }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActPrintSlide;
            if (objOther == null)
                return false;

            var bEqual = (ObjectRef == objOther.ObjectRef);

            return bEqual;
        }

        public override int GetHashCode()
        {
            return (ObjectRef.GetHashCode());
        }

    }
}
