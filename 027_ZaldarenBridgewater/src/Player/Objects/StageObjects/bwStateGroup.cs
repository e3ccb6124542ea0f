/*
 * A stage object that owns a nested bwStageObjectList and a list of action states. Objects added
 * through AddObject get this group as their ObjectParent. The child list is created lazily, so
 * Objects stays null until the first add or until it is set. The bwIObjectList members let list
 * searches, flattening and lookups walk into the group. Slide map links and assets go to the group
 * itself first, then to its children.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Drawing.Theme;
using Zaldaren.Bridgewater.Player.SlideMap;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
	public sealed class bwStateGroup : bwStageObject, bwIObjectList
	{
		public const string XML_NODE_NAME = "stategroup";

		/// <summary>
		/// Null until the first AddObject or a set through Objects, so every use checks for null.
		/// </summary>
		private bwStageObjectList m_lObjects;
		private List<bwActionState> m_lActionStates;

		public bwStateGroup()
		{
			m_lActionStates = new List<bwActionState>();
		}

		public bwStateGroup(string strId, int nXPos, int nYPos, int nWidth, int nHeight
			, int nDepth, bool bResume = false)
			: base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
		{
			m_lActionStates = new List<bwActionState>();
		}

		public void AddObject(bwStageObject oObject)
		{
			if (m_lObjects == null)
				m_lObjects = new bwStageObjectList();

			// The parent is set here, but objects that arrive through the Objects setter do not
			// get it set by this class.
			oObject.ObjectParent = this;
			m_lObjects.Add(oObject);
		}

		public void AddActionState(bwActionState oState)
		{
			m_lActionStates.Add(oState);
		}

		/// <summary>
		/// Get a reference to an object with the passed name.
		/// </summary>
		/// <param name="strId"></param>
		/// <returns></returns>
		public bwStageObject FindObject(string strId)
		{
			bwStageObject oFound = null;

			if (m_lObjects != null)
				oFound = m_lObjects.FindObject(strId);

			return oFound;
		}

		[XmlElement("objects")]
		public bwStageObjectList Objects
		{
			get
			{
				return m_lObjects;
			}

			set
			{
				m_lObjects = value;
			}
		}

		[XmlArray("actionstates")]
		[XmlArrayItem(typeof(bwActionState), ElementName = "state")]
        [JsonProperty(PropertyName = "actionstates")]
		public List<bwActionState> ActionStates
		{
			get { return m_lActionStates; }
			set { m_lActionStates = value; }
		}

		#region bwIObjectList Members

		bwStageObjectList bwIObjectList.Objects
		{
			get { return this.Objects; }
		}

		void bwIObjectList.AddObject(bwStageObject stageObj)
		{
			this.AddObject(stageObj);
		}

		bwStageObject bwIObjectList.GetObject(object tag)
		{
			return Objects?.GetChild(tag);
		}

		void bwIObjectList.FlattenObjects()
		{
			// The group is passed as the parent display object, so child depths start at this
			// group's StartingChildDepth.
			if (m_lObjects != null)
				m_lObjects.Flatten(this);
		}

		#endregion

		public override void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
		{
			base.AddSlideMapLink(slideRef, absolutePath);

			// The same path is passed on, and the list appends each child's Id, so "slide1.group"
			// becomes "slide1.group.btn".
			if (this.Objects != null)
				this.Objects.AddSlideMapLink(slideRef, absolutePath);
		}

		public override void AddSlideMapAsset(bwSlideMapRef slideRef)
		{
			base.AddSlideMapAsset(slideRef);

			if (this.Objects != null)
				this.Objects.AddSlideMapAsset(slideRef);
		}
	}
}
