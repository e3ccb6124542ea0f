namespace Zaldaren.Bridgewater.Player.Events {
	using System.Runtime.CompilerServices;
	using System.Xml.Serialization;
	using Zaldaren.Bridgewater.Player.Actions;
	using Zaldaren.Bridgewater.Player.SlideMap;
	using Zaldaren.Translation;
	using Newtonsoft.Json;

	/// <summary>
	/// Base object for all events in Bridgewater.
	/// </summary>
	public class bwEvent : bwInfiniteLifetimeMarshalByRefObject, IActionList {
		// Store a list of actions this event will reun when invoked.
		private bwActionList m_lActions;

		/// <summary>
		/// Gets or sets an optional tag.
		/// </summary>
		[XmlIgnore]
		[JsonIgnore]
		public object Tag { get; set; }

		/// <summary>
		/// Gets or sets the runtime player language.
		/// </summary>
		[XmlIgnore]
		[JsonIgnore]
		public ILanguage Language { get; set; }

		/// <summary>
		/// Public constructor.
		/// </summary>
		public bwEvent() { }

		/// <summary>
		/// Insert an action at the specified index.
		/// </summary>
		/// <param name="index">Index to insert the action in.</param>
		/// <param name="actAction">Action to call when this event is invoked.</param>
		public void InsertAction(int index, bwAction actAction) {
			// The action list is created lazily, so Actions stays null for an event that never had
			// an action added or deserialized.
			if (m_lActions == null) {
				m_lActions = new bwActionList();
			}

			// The index must lie between 0 and the current action count, or the underlying list
			// insert throws.
			m_lActions.Actions.Insert(index, actAction);
		}

		/// <summary>
		/// Add an action to this event.
		/// </summary>
		/// <param name="actAction">Action to call when this event is invoked.</param>
		public void AddAction(bwAction actAction) {
			if (m_lActions == null) {
				m_lActions = new bwActionList();
			}

			m_lActions.Add(actAction);
		}

		/// <summary>
		/// Add an action which is defined by the user but not part of the base collection.
		/// </summary>
		/// <param name="actAction">Default sig containing the sub property signatures of it.</param>
		public void AddUserAction(bwAction actAction) {
			// The flag is set on the caller's instance before it is added, so the same action
			// object is marked for every holder of it.
			actAction.UserDefined = true;

			AddAction(actAction);
		}

		/// <summary>
		/// Check if this object contains any user defined actions.
		/// </summary>
		/// <param name="action">The action to check if it is applied as a user defined action.</param>
		/// <returns>True if the action is part of the base collection.</returns>
		public bool ContainsUserAction(bwAction action) {
			if (m_lActions == null) {
				return false;
			}

			// This is a plain containment test on the action list. It does not look at
			// UserDefined, so base actions also return true.
			return m_lActions.Actions.Contains(action);
		}

		#region Accessors

		/// <summary>
		/// Gets or sets all actions for this event.
		/// </summary>
		[XmlElement("actions")]
		public bwActionList Actions {
			get { return m_lActions; }
			set { m_lActions = value; }
		}

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			// Two base events are equal only when they are of the exact same runtime type and hold
			// the same Tag reference. Two untagged events of one type therefore compare equal.
			return (obj != null && (GetType() == obj.GetType()) && Tag == ((bwEvent)obj).Tag);
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			return GetType().GetHashCode() ^ (Tag == null ? 0 : RuntimeHelpers.GetHashCode(Tag));
		}

		/// <summary>
		/// Used by the XML reader.
		/// </summary>
		public virtual void Flatten() {
			// An event with no actions has nothing to flatten and is left with a null list.
			if (m_lActions != null) {
				m_lActions.Flatten();
			}
		}

		public virtual void Merge(bwEvent e) {
			// Either action list may be null, since lists are created lazily.
			if (e.Actions == null) {
				return;
			}

			if (m_lActions == null) {
				m_lActions = new bwActionList();
			}

			Actions.Merge(e.Actions);
		}

		#endregion Accessors

		///<inheritdoc cref="bwActionList.AddSlideMapLink(bwSlideMapRef, string)"/>
		public void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath) {
			// Events without an action list are skipped silently.
			if (Actions != null) {
				Actions.AddSlideMapLink(slideRef, absolutePath);
			}
		}
	}
}
