/*
 * Describes, as serializable data, a request to run an animation by id on a target object, with a
 * flag for reversed playback. The constructors that take arguments chain down to the five-argument
 * form. That form wraps the target and the flag in bwValueRef objects, so each carries its own
 * value type. The class also implements bwIActAnimation, and equality combines the base check with
 * the id, target and flag.
 */
using System;
using System.Linq;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Object
{
    /// <summary>
    /// Action: Executes an animation
    /// </summary>
    public sealed class bwActExeAnimation
        : bwAction, bwIActAnimation
    {
        public bwActExeAnimation() { }
        /// <summary>
        /// Sets the target to "_this" and reverse to false; the next constructor turns false into
        /// the text "false".
        /// </summary>
        public bwActExeAnimation(string strAnimationId)
            : this(strAnimationId, "_this", false)
        {
        }
        /// <summary>
        /// bool.ToString gives "True" or "False", and lowering it yields "true" or "false", stored
        /// with eValueType.boolean. For example, reverse true becomes the value "true".
        /// </summary>
        public bwActExeAnimation(string strAnimationId, string strObjectRef, bool reverse)
            : this(strAnimationId, strObjectRef, eValueType.str, reverse.ToString().ToLowerInvariant(), eValueType.boolean)
        {
        }
        public bwActExeAnimation(string strAnimationId, string strObjectRef, eValueType typeObjectRef, string strReverse, eValueType typeReverse)
        {
            m_strAnimationId = strAnimationId;
            m_oObjRef = new bwValueRef(typeObjectRef, strObjectRef);
            m_oReverse = new bwValueRef(typeReverse, strReverse);
        }


        public const string XML_NODE_NAME = "exe_animation";

        /// <summary>
        /// To what animation it relates to
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("id")]
        [JsonPropertyAttribute(PropertyName = "id")]
        public string AnimationId 
        {
            get { return m_strAnimationId; } 
            set { m_strAnimationId = value; }
        }
        private string m_strAnimationId = "";

        /// <summary>
        /// The IDisplayObject reference
        /// </summary>
        [System.Xml.Serialization.XmlElement("objref")]
        [JsonPropertyAttribute(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }
        private bwValueRef m_oObjRef = null;

        [System.Xml.Serialization.XmlElement("reverse")]
        public bwValueRef Reverse
        {
            get { return m_oReverse; }
            set { m_oReverse = value; }
        }
        private bwValueRef m_oReverse = null;

        public override bool Equals(object obj)
        {
            // base.Equals runs first, because the direct cast that follows would throw
            // InvalidCastException for an object of another type. ObjectRef and Reverse are
            // compared with Equals rather than ==, and the id is compared ordinally.
            if (base.Equals(obj))
            {
				var animation = (bwActExeAnimation)obj;
				return animation.ObjectRef.Equals(this.ObjectRef) && animation.AnimationId.Equals(this.AnimationId, StringComparison.Ordinal) && animation.Reverse.Equals(this.Reverse);
            }
            else
                return false;
        }
        public override int GetHashCode()
        {
            // Adds the hashes with unchecked integer overflow, which wraps around. It includes the
            // type hash to stay consistent with Equals.
            return GetType().GetHashCode() + this.ObjectRef.GetHashCode() + this.AnimationId.GetHashCode() + this.Reverse.GetHashCode();
        }
    }
}
