/*
 * Holds an ordered list of named value references, each written to XML as a valueref element and
 * to JSON under the valueref property name.
 */
#region namespace
using System.Collections.Generic;
using System.Xml.Serialization;

using Newtonsoft.Json;
#endregion namespace

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Summary description for bwIterable.
	/// </summary>
	public sealed class bwIterable : bwInfiniteLifetimeMarshalByRefObject
	{
		public const string XML_NODE_NAME = "iterable";
		public const string XML_VALUE_REF = "valueref";

		private List<bwNamedValueRef> m_lValueRefs;

		/// <summary>
		/// Starts with an empty list, so ValueRefs is non-null unless a caller sets it to null.
		/// </summary>
		public bwIterable()
		{
			m_lValueRefs = new List<bwNamedValueRef>();
		}

		[XmlElement(typeof(bwNamedValueRef), ElementName = XML_VALUE_REF)]
		[JsonProperty(PropertyName = XML_VALUE_REF)]
		public List<bwNamedValueRef> ValueRefs
		{
			get { return m_lValueRefs; }
			set { m_lValueRefs = value; }
		}
	}
}
