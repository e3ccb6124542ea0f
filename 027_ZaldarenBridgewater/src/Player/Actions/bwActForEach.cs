using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Events;

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// For Each
	/// </summary>
	public sealed class bwActForEach : bwAction, IActionList
	{
		#region XML NODE constants

		public const string XML_NODE_NAME = "foreach";

		#endregion

		private List<bwIterable> m_lIterables = null;

		private bwActionList m_lActions = null;

		public bwActForEach()
		{
			// Both lists are created so adding actions or iterables needs no null check.
			m_lActions = new bwActionList();
			m_lIterables = new List<bwIterable>();
		}

		/// <summary>
		/// Adds an Action within this For Each.
		/// </summary>
		/// <param name="actAction"></param>
		public void AddAction(bwAction actAction)
		{
			m_lActions.Add(actAction);
		}

		/// <summary>Adds a user defined action within this For Each.</summary>
		/// <param name="actAction">The user action to be added.</param>
		public void AddUserAction(bwAction actAction)
		{
			// The action is marked as user-defined before it is added.
			actAction.UserDefined = true;
			AddAction(actAction);
		}

		/// <summary>Determines whether the specified action is within this actionlist.</summary>
		/// <returns><c>true</c> if this action list contains the specified action; otherwise, <c>false</c>.</returns>
		/// <param name="action">The action.</param>
		public bool ContainsUserAction(bwAction action)
		{
			if (m_lActions == null)
				return false;

			return m_lActions.Actions.Contains(action);
		}

		/// <summary>
		/// Iterables
		/// </summary>
		[XmlArray("iterables")]
		[XmlArrayItem(typeof(bwIterable), ElementName = "iterable")]
		public List<bwIterable> Iterables
		{
			get { return m_lIterables; }
			set { m_lIterables = value; }
		}

		/// <summary>
		/// Actions
		/// </summary>
		[XmlElement("actions")]
		public bwActionList Actions
		{
			get { return m_lActions; } 
			set {m_lActions = value;}
		}

		public bool IterableExists(bwIterable iterable)
		{
			// An iterable with no value refs is checked against the empty string.
			var valueToCheck = iterable.ValueRefs.Count > 0 ? iterable.ValueRefs[0].Value : string.Empty;

			// True when any var-typed ref among the existing iterables has the same value. Throws
			// if Iterables is null.
			return Iterables.SelectMany(bwIterable => bwIterable.ValueRefs)
				.Any(valueRef => valueRef.Type == Objects.eValueType.var && valueRef.Value == valueToCheck);
		}

		public bwIterable FindIterable(string stateName)
		{
			// Returns the first iterable with a var ref named stateName, or null when there is
			// none.
			return Iterables.FirstOrDefault(iterable => iterable.ValueRefs.Any(valueRef => valueRef.Type == Objects.eValueType.var && valueRef.Value == stateName));
		}
	}
}
