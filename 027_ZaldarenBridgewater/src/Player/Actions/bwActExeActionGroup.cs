using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Action Group Execute
	/// </summary>
	public sealed class bwActExeActionGroup : bwAction
	{
	#region XML NODE constants
		public const string XML_NODE_NAME = "exe_actiongroup";
		public const string XML_PARAMS = "params";
		public const string XML_PARAM = "param";
		public const string XML_SCOPEREF = "scoperef";
	#endregion

		private string m_strActionGroupName = "";
		/// <summary>
		/// ScopeRef and Params stay null unless they are set or loaded.
		/// </summary>
		private bwValueRef m_oScopeRef = null;
		private List<bwNamedValueRef> m_lParams = null;

		public bwActExeActionGroup() { }

		public bwActExeActionGroup(string strActionGroupName)
		{
			m_strActionGroupName = strActionGroupName;
		}

		public bwActExeActionGroup(string strActionGroupName, eValueType scopeRefEValueType, string scopeRefValue) : this(strActionGroupName)
		{
			m_oScopeRef = new bwValueRef(scopeRefEValueType, scopeRefValue);
		}

		/// <summary>
		/// Action Group Name
		/// </summary>
		[XmlAttribute("id")]
		[JsonProperty(PropertyName = "id")]
		public string ActionGroupName
		{
			get { return m_strActionGroupName; }
			set { m_strActionGroupName = value; }
		}

		/// <summary>
		/// Scope Object
		/// </summary>
		[XmlElement("scoperef")]
		public bwValueRef ScopeRef
		{
			get { return m_oScopeRef; }
			set
			{
				m_oScopeRef = value;
			}
		}

		/// <summary>
		/// Params to be passed
		/// </summary>
		[XmlArray(XML_PARAMS), XmlArrayItem(typeof(bwNamedValueRef), ElementName = XML_PARAM)]
		public List<bwNamedValueRef> Params
		{
			get { return m_lParams; }
			set { m_lParams = value; }
		}

		/// <summary>Gets a Boolean value indicating whether the current System.Object is equal to another System.Object implementation.</summary>
		/// <returns>true if the specified System.Object is equal to the current System.Object; otherwise, false.</returns>
		/// <param name="obj">The System.Object to compare with the current System.Object.</param>
		public override bool Equals(object obj)
		{
			if (!(obj is bwActExeActionGroup other))
			{
				return false;
			}

			// Only the group name counts. Scope and params are ignored, so calls of the same group
			// with different arguments compare equal.
			return ActionGroupName == other.ActionGroupName;
		}

		/// <summary>Serves as a hash function for a particular type. </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
		public override int GetHashCode()
		{
			// Throws when the group name has been set to null.
			return ActionGroupName.GetHashCode();
		}
	}
}
