/*
 * Models a container stage object that owns a list of child stage objects, carries accessibility
 * data (alt text, a localized alt text reference and an accessibility type) and exposes its
 * children through the bwIObjectList interface. Children are attached through AddObject, which
 * makes the group their ObjectParent. Lookups, event searches, slide map registration and
 * flattening are passed down to the child list, and each of them checks first for a list that is
 * still null. Flatten rewrites the group's own event and action data after the base pass: it drops
 * duplicate _uncheckgroup action groups, strips release actions that the press event already
 * performs, and moves the group's release actions into an ActGrpRelease action group that each
 * child is made to call through _parent.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Drawing.Theme;
using Point = System.Windows.Point;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    #region Group Object

    /// <summary>
    /// A group object.
    /// </summary>
    public class bwObjGroup : bwStageObject, bwIObjectList, bwIAccType, bwIAccessibility
    {
        #region "Constants"

        /// <summary>
        /// Holds the xml node name for serialization.
        /// </summary>
        public const string XML_NODE_NAME = "objgroup";

        #endregion

        #region "Fields"

        /// <summary>
        /// The groups child objects.
        /// </summary>
        private bwStageObjectList m_lObjects;

        /// <summary>
        /// Held only at runtime: the TabDirection property that wraps it is excluded from both XML
        /// and JSON serialization.
        /// </summary>
        TabDirection tabDirection;

        /// <summary>
        /// The alt text for the group.
        /// </summary>
        string m_strAltText;

        /// <summary>
        /// The accesibility type for the group.
        /// </summary>
        eAccType m_eAccType = eAccType.text;

        #endregion

        #region "Methods - Public"

        /// <summary>
        /// Create a Group.
        /// </summary>
        public bwObjGroup() { }

        /// <summary>
        /// Constructor that takes a drawing theme.
        /// </summary>
        /// <param name="drawingTheme"></param>
        public bwObjGroup(DrawingTheme drawingTheme)
            : base(drawingTheme)
        {
        }

        /// <summary>
        /// bResume defaults to false here and is passed unchanged to the base constructor together
        /// with the position, size and depth.
        /// </summary>
        public bwObjGroup(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, bool bResume = false)
        : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
        }

        /// <summary>
        /// Adds the specified object to the groups children.
        /// </summary>
        /// <param name="oObject">The object to add.</param>
        public void AddObject(bwStageObject oObject)
        {
            // The child list is created lazily, so a group built by a constructor has a null
            // Objects until its first AddObject call or until the setter assigns a list.
            if (m_lObjects == null)
            {
                m_lObjects = new bwStageObjectList();
            }
            // The parent link is set before the child is added, so the child already points at
            // this group once it is in the list.
            oObject.ObjectParent = this;
            m_lObjects.Add(oObject);
        }

        /// <summary>
        /// Finds a specific object based on ID.
        /// </summary>
        /// <param name="strId">The object id.</param>
        /// <returns>The object.</returns>
        public bwStageObject FindObject(string strId)
        {
            // Returns null both when the group has no child list and when no child matches strId.
            bwStageObject oObject = null;
            if (m_lObjects != null)
            {
                oObject = m_lObjects.FindObject(strId);
            }
            return oObject;
        }

        /// <summary>
        /// Searches only the child list and never the group's own Events; returns default(T) when
        /// the group has no children.
        /// </summary>
        public override T FindEvent<T>()
        {
            T evt = default(T);

            if (this.m_lObjects != null)
            {
                evt = m_lObjects.FindEvent<T>( );
            }

            return evt;
        }

        #endregion

        #region "Properties"

        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public TabDirection TabDirection
        {
            get { return tabDirection; }
            set { tabDirection = value; }
        }

        /// <summary>
        /// Gets or sets the child object list.
        /// </summary>
        [XmlElement("objects")]
        public bwStageObjectList Objects
        {
            get { return m_lObjects; }
            set { m_lObjects = value; }
        }

        /// <summary>
        /// Gets or sets the objects accessibility type.
        /// </summary>
        [XmlAttribute("acctype")]
        public eAccType AccType
        {
            get { return m_eAccType; }
            set { m_eAccType = value; }
        }

        /// <summary>
        /// Serializes the alt text directly without the CDATA wrapping.
        /// </summary>
        /// <returns>Alt text.</returns>
        public object SerializeAsAltText()
        {
            return JsonUtils.EncodeVarText(this.AltText);
        }

        /// <summary>
        /// Gets or sets the alt text for the object.
        /// </summary>
        [XmlAttribute("alttext")]
        [Newtonsoft.Json.JsonIgnore]
        public string AltText
        {
            get
            {
                return m_strAltText;
            }
            set
            {
                m_strAltText = value;
            }
        }

        /// <summary>
        /// Gets the encoded alt text for the object.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonProperty(PropertyName = "altText")]
        public string JsonAltText
        {
            // Emits null when a localized reference exists, so the JSON output carries either
            // altTextL10nRef or an encoded altText, never both; AltText itself is excluded from
            // JSON.
            get { return this.AltTextRef != null ? null : JsonUtils.EncodeVarText(this.AltText); }
        }

        /// <summary>
        /// Serializes the alt text to the xml node 'altTextL10nRef'.
        /// </summary>
        /// <returns>Alt text.</returns>
        [XmlElement("altTextL10nRef")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "altTextL10nRef")]
        public bwLanguageTextReference AltTextRef { get; set; }

        #endregion

        #region Flatten
        /// <summary>
        /// Runs the base flattening first, then rewrites this group's action groups and events in
        /// place.
        /// </summary>
        public override void Flatten()
        {
            base.Flatten();

            if (this.ActionGroups != null)
            {
                // Keeps only the first action group named _uncheckgroup; e.g. with three such
                // groups, the second and third are removed and the first stays.
                var unchecks = ActionGroups.FindAll((g) => g.Name == "_uncheckgroup");
                if (unchecks.Count > 0)
                {
                    var grp = unchecks[0];
                    ActionGroups.RemoveAll((g) => g.Name == "_uncheckgroup" && g != grp);
                }
            }

            // The whole event rewrite below is skipped when the group has no event list.
            if (this.Events != null)
            {
                // remove children._checked = true + children._uncheckgruop
                foreach (var evt in this.Events)
                {
                    var ev = evt as bwEvtRelease;
                    if (ev != null)
                    {
                        if (ev.Actions != null && ev.Actions.Actions != null)
                        {
                            // Looks for a release action that adjusts _children._checked; it is
                            // removed only if a press event performs the same adjustment, so the
                            // work happens once, on press.
                            var sa = ev.Actions.Actions.Find((action) => action is bwActAdjustVar && (action as bwActAdjustVar).VarName == "_children._checked");
                            if (sa != null)
                            {
                                var press = this.Events.Find((evt2) => evt2 is bwEvtPress);
                                if (press != null && press.Actions != null && press.Actions.Actions != null)
                                {
                                    var sr = press.Actions.Actions.Find((action) => action is bwActAdjustVar && (action as bwActAdjustVar).VarName == "_children._checked");
                                    if (sr != null)
                                    {
                                        // Removes from the release event's action list, which
                                        // belongs to a different event than the press list that
                                        // was searched.
                                        ev.Actions.Actions.Remove(sa);
                                    }
                                }
                            }

                            // Same rule for executing _children._uncheckgroup: the call is dropped
                            // from release when the press event already runs it.
                            var ga = ev.Actions.Actions.Find((action) => action is bwActExeActionGroup && (action as bwActExeActionGroup).ActionGroupName == "_children._uncheckgroup");
                            if (ga != null)
                            {
                                var press = this.Events.Find((evt2) => evt2 is bwEvtPress);
                                if (press != null && press.Actions != null && press.Actions.Actions != null)
                                {
                                    var gr = press.Actions.Actions.Find((action) => action is bwActExeActionGroup && (action as bwActExeActionGroup).ActionGroupName == "_children._uncheckgroup");
                                    if (gr != null)
                                    {
                                        ev.Actions.Actions.Remove(ga);
                                        // Stops scanning events after the first release event
                                        // whose uncheck group call was removed, so any later
                                        // release events are not checked.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // move release events into group action with children action
                var release = this.FindActionGroup("ActGrpRelease");
                // Collects the group's own release events that still hold at least one action
                // after the removals above.
                var list = this.Events.FindAll((e) => e is bwEvtRelease && e.Actions != null && e.Actions.Actions != null && e.Actions.Actions.Count > 0);
                // FindEvent is the override above, so this tests whether some child has a release
                // event; the rewrite runs only when no ActGrpRelease group exists yet.
                if (release == null && this.FindEvent<bwEvtRelease>() != null)
                {
                    bwActExeActionGroup children = null;
                    if (list.Count > 0)
                    {
                        foreach (var e in list)
                        {
                            // An existing call to ActGrpRelease in any listed release event means
                            // the move was already done, and nothing further is changed.
                            children = e.Actions.Actions.Find((a) => a is bwActExeActionGroup && (a as bwActExeActionGroup).ActionGroupName == "ActGrpRelease") as bwActExeActionGroup;
                            if (children != null)
                            {
                                break;
                            }
                        }

                        if (children == null)
                        {
                            // Copies every action of each listed release event, in order, into the
                            // new group and then removes that event from the group's Events.
                            release = new bwActionGroup("ActGrpRelease");
                            foreach (var e in list)
                            {
                                foreach (var a in e.Actions.Actions)
                                {
                                    release.AddAction(a);
                                }
                                this.Events.Remove(e);
                            }

                            this.AddActionGroup(release);
                            // A single action instance is created here and the same instance is
                            // attached to every child below.
                            children = new bwActExeActionGroup("_parent.ActGrpRelease");
                            // Each direct child gets the call: it is put first in a child release
                            // event that already has actions, and otherwise a new release event
                            // holding only this call is added to the child.
                            foreach (var obj in this.Objects.Objects)
                            {
                                var evt = obj.FindEvent<bwEvtRelease>();
                                if (evt != null && evt.Actions != null && evt.Actions.Actions != null && evt.Actions.Actions.Count > 0)
                                {
                                    evt.InsertAction(0, children);
                                }
                                else
                                {
                                    evt = new bwEvtRelease();
                                    evt.AddAction(children);
                                    obj.AddEvent(evt);
                                }
                            }
                        }
                    }
                }
            }

        }
        #endregion
        #region bwIObjectList interface functions

        /// <summary>
        /// The explicit interface members delegate to the public Objects and AddObject, so both
        /// paths share the same lazy list and the same parent assignment.
        /// </summary>
        bwStageObjectList bwIObjectList.Objects
        {
            get
            {
                return this.Objects;
            }
        }

        void bwIObjectList.AddObject(bwStageObject stageObj)
        {
            this.AddObject(stageObj);
        }

        /// <summary>
        /// Returns null when there is no child list; otherwise the child list resolves the tag.
        /// </summary>
        bwStageObject bwIObjectList.GetObject(object tag)
        {
            bwStageObjectList objList = this.Objects;
            if (objList != null)
            {
                return objList.GetChild(tag);
            }
            return null;
        }

        /// <summary>
        /// Passes this group as the owner when flattening the child list, and does nothing if there
        /// is no list.
        /// </summary>
        void bwIObjectList.FlattenObjects()
        {
            if (this.m_lObjects != null)
            {
                this.m_lObjects.Flatten(this);
            }
        }
        #endregion

        #region slideMap
        /// <summary>
        /// Registers the group's own links first, then those of each child.
        /// </summary>
        public override void AddSlideMapLink(Player.SlideMap.bwSlideMapRef slideRef, string absolutePath)
        {
            base.AddSlideMapLink(slideRef, absolutePath);

            if (this.Objects != null)
            {
                this.Objects.AddSlideMapLink(slideRef, absolutePath);
            }
        }

        /// <summary>
        /// Registers the group's own assets first, then those of each child.
        /// </summary>
        public override void AddSlideMapAsset(Player.SlideMap.bwSlideMapRef slideRef)
        {
            base.AddSlideMapAsset(slideRef);

            if (this.Objects != null)
            {
                this.Objects.AddSlideMapAsset(slideRef);
            }
        }
        #endregion
    }
    #endregion
}
