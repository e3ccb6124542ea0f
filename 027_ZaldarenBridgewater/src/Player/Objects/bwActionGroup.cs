/*
 * A named group of actions that serializes to XML with its name as the id attribute and its action
 * list as the actions element. Actions are appended or inserted into a bwActionList that is
 * recreated if it has become null, and user actions are flagged before being added. MergeIterables
 * finds the first for-each action in this group and in another group. It then copies over each
 * iterable that the receiving for-each does not already report as existing.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
	public sealed class bwActionGroup : bwInfiniteLifetimeMarshalByRefObject, IActionList, IKeyedCollectionItem
	{
		public const string XML_NODE_NAME = "actiongroup";

		private string m_strName = "";
		private bwActionList m_lActions;

		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		public object Tag { get; set; }

		public bwActionGroup()
		{
			m_lActions = new bwActionList();
		}
		
		public bwActionGroup(string strName) : this()
		{
			m_strName = strName;
		}

		public void InsertAction(int index, bwAction actAction)
		{
			if (m_lActions == null)
			{
				m_lActions = new bwActionList();
			}

			m_lActions.Actions.Insert(index, actAction);
		}
		
		public void AddAction(bwAction actAction)
		{
			if (m_lActions == null)
			{
				m_lActions = new bwActionList();
			}

			m_lActions.Add(actAction);
		}

		public void AddUserAction(bwAction actAction)
		{
			actAction.UserDefined = true;
			AddAction(actAction);
		}

		/// <summary>
		/// Matches any action held in the list, whether or not its UserDefined flag is set; a null
		/// list gives false.
		/// </summary>
		public bool ContainsUserAction(bwAction action)
		{
			if (m_lActions == null) return false;
			return m_lActions.Actions.Contains(action);
		}

		public void MergeIterables(bwActionGroup newActionGroup)
		{
			var thisActForEach = GetForEach(this);
			var thatActForEach = GetForEach(newActionGroup);

			// Nothing is merged when either group lacks a for-each, and the other group is only
			// read, never changed.
			if (thisActForEach != null && thatActForEach != null)
			{
				foreach (bwIterable iterable in thatActForEach.Iterables)
				{
					if (!thisActForEach.IterableExists(iterable))
					{
						thisActForEach.Iterables.Add(iterable);
					}
				}
			}
		}

		public bwActForEach GetForEach()
		{
			return GetForEach(this);
		}
		
		/// <summary>
		/// Actions are checked in order, and each one is tried both as a for-each and as an if-then
		/// whose ThenActions may hold one, so [IfThen{ForEach A}, ForEach B] returns A. For-each
		/// actions nested any deeper than one ThenActions level are not found.
		/// </summary>
		private bwActForEach GetForEach(bwActionGroup actionGroup)
		{
			foreach (var action in actionGroup.Actions.Actions)
			{
				if (action is bwActForEach)
				{
					return action as bwActForEach;
				}

				var actIfThen = action as bwActIfThen;
				if (actIfThen?.ThenActions?.Actions != null)
				{
					foreach (var nestedAction in actIfThen.ThenActions.Actions)
					{
						if (nestedAction is bwActForEach)
						{
							return nestedAction as bwActForEach;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// The name is written as the XML id attribute, kept out of JSON, and also serves as the
		/// keyed-collection key.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("id")]
		[JsonIgnore]
		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		[System.Xml.Serialization.XmlElement("actions")]
		public bwActionList Actions
		{
			get { return m_lActions; }
			set { m_lActions = value; }
		}

		public void Flatten()
		{
			m_lActions?.Flatten();
		}

		string IKeyedCollectionItem.Key => Name;
	}
}
