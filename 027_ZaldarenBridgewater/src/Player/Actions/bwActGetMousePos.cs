/*
 * Action that names two value references, one for the mouse X position and one for Y. They are
 * written to XML as the xvar and yvar elements and to JSON as the xvar and yvar properties.
 */
#region namespace
using System.Xml.Serialization;

using Zaldaren.Bridgewater.Player.Objects;

using Newtonsoft.Json;
#endregion namespace

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Summary description for bwActGetMousePos.
	/// </summary>
	public sealed class bwActGetMousePos : bwAction
	{
		public const string XML_NODE_NAME = "get_mouse_position"; 

		private bwValueRef m_oXVar;
		private bwValueRef m_oYVar;

		/// <summary>
		/// Left empty for deserialization, so both references stay null until the serializer or a
		/// caller sets XVar and YVar.
		/// </summary>
		public bwActGetMousePos()
		{
		}

		public bwActGetMousePos(string strXVarRef, string strYVarRef)
		{
			m_oXVar = new bwValueRef(eValueType.str, strXVarRef);
			m_oYVar = new bwValueRef(eValueType.str, strYVarRef);
		}

        /// <summary>
        /// The xvar ref.
        /// </summary>
        [XmlElement("xvar")]
        [JsonProperty(PropertyName = "xvar")]
        public bwValueRef XVar
        {
            get { return m_oXVar; }
            set { m_oXVar = value; }
        }

        /// <summary>
        /// The yvar ref.
        /// </summary>
        [XmlElement("yvar")]
        [JsonProperty(PropertyName = "yvar")]
        public bwValueRef YVar
        {
            get { return m_oYVar; }
            set { m_oYVar = value; }
        }
	}
}
