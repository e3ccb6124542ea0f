/*
 * Conditional action made of a bwCondition, a then list and an else list, where each list is
 * created only when the first action is added to it. Actions added through IActionList always go
 * into the then list. Flatten, Merge and AddSlideMapLink pass through to whichever branch lists
 * exist. Equality for non-user-defined instances depends on the condition alone, so when a list is
 * flattened, two such if-actions with equal conditions collapse into one whose branches hold both
 * sets of actions.
 */
#region namespace
using System;
using System.Xml.Serialization;

using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;

using Newtonsoft.Json;
#endregion namespace

namespace Zaldaren.Bridgewater.Player.Actions
{
	/// <summary>
	/// Summary description for bwActIfThen.
	/// </summary>
	public sealed class bwActIfThen : bwAction, IActionList
	{
		public const string XML_NODE_NAME = "if_action"; 

		private bwCondition m_oCondition;
		private bwActionList m_lThenActions;
		private bwActionList m_lElseActions;
        
		public bwActIfThen()
		{
			m_oCondition = new bwCondition();
		}

		public bwActIfThen(bwCondition condition)
		{
			m_oCondition = condition;
		}

		/// <summary>
		/// Chains to the parameterless constructor so that m_oCondition already holds a new
		/// bwCondition when Statement is assigned on it.
		/// </summary>
		public bwActIfThen(bwConditionStatement statement) : this()
		{
			m_oCondition.Statement = statement;
		}

		public void AddThenAction(bwAction act)
		{
			if (m_lThenActions == null)
				m_lThenActions = new bwActionList();

			m_lThenActions.Add(act);
		}

		public void AddElseAction(bwAction act)
		{
			if (m_lElseActions == null)
				m_lElseActions = new bwActionList();

			m_lElseActions.Add(act);
		}

		/// <summary>
		/// The condition.
		/// </summary>
		[XmlElement("condition")]
		public bwCondition Condition
		{
			get { return m_oCondition; }
			set { m_oCondition = value; }
		}

		/// <summary>
		/// The then actions.
		/// </summary>
		[XmlElement("then_actions")]
		public bwActionList ThenActions
		{
			get { return m_lThenActions; }
			set { m_lThenActions = value; }
		}

		/// <summary>
		/// The else actions.
		/// </summary>
		[XmlElement("else_actions")]
		public bwActionList ElseActions
		{
			get { return m_lElseActions; }
			set { m_lElseActions = value; }
		}

		#region IActionList Members

		void IActionList.AddAction(bwAction action)
		{
			AddThenAction(action);
		}

		void IActionList.AddUserAction(bwAction action)
		{
			action.UserDefined = true;
			AddThenAction(action);
		}

		bool IActionList.ContainsUserAction(bwAction action)
		{
			if (m_lThenActions == null)
				return false;

			return m_lThenActions.Actions.Contains(action);
		}

		#endregion IActionList Members

		/// <summary>
		/// A non-user-defined instance matches another non-user-defined if-action whose Condition
		/// compares equal with ==. Any other pairing, including any user-defined instance, matches
		/// only the same object.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!UserDefined)
			{
				bwActIfThen other = obj as bwActIfThen;
				if (other != null && !other.UserDefined)
				{
					return Condition == other.Condition;	
				}
			}
			return obj == this;
		}

		public override int GetHashCode()
		{
			// Mirrors Equals: user-defined instances use the identity hash, and all others use the
			// condition's hash.
			return UserDefined ? base.GetHashCode() : Condition.GetHashCode();
		}

		internal bool HasNavigationAction
		{
			get
			{
				if (ThenActions != null && ThenActions.HasNavigationAction)
					return true;

				if (ElseActions != null && ElseActions.HasNavigationAction)
					return true;

				return false;
			}
		}

		public override void Flatten()
		{
			base.Flatten();

			if (ThenActions != null)
				ThenActions.Flatten();

			if (ElseActions != null)
				ElseActions.Flatten();
		}

		/// <summary>
		/// For each branch, an empty side takes the other action's list object itself, so both
		/// actions then share that list. Otherwise the other list's actions are appended through
		/// bwActionList.Merge.
		/// </summary>
		public override void Merge(bwAction action)
		{
			base.Merge(action);

			bwActIfThen actIfThen = action as bwActIfThen;
			if (actIfThen != null)
			{
				if (ThenActions == null)
				{
					ThenActions = actIfThen.ThenActions;
				}
				else if (actIfThen.ThenActions != null)
				{
					ThenActions.Merge(actIfThen.ThenActions);
				}

				if (ElseActions == null)
				{
					ElseActions = actIfThen.ElseActions;
				}
				else if (actIfThen.ElseActions != null)
				{
					ElseActions.Merge(actIfThen.ElseActions);
				}
			}
		}

		/// <summary>
		/// Only the branch lists are visited here; the base bwAction version does nothing.
		/// </summary>
		public override void AddSlideMapLink(SlideMap.bwSlideMapRef slideRef, string absolutePath)
		{
			if (ThenActions != null)
				ThenActions.AddSlideMapLink(slideRef, absolutePath);

			if (ElseActions != null)
				ElseActions.AddSlideMapLink(slideRef, absolutePath);
		}
	}
}
