/*
 * Abstract base for player objects that hold variables, action groups and events, and that sit in
 * a parent chain used to build dotted ids. The three lists stay null until the first add or a
 * setter fills them, so each method that walks or searches a list checks for null first. The
 * ShouldSerialize methods keep null or empty lists out of XML and JSON output, and drop all three
 * lists when ConformanceLevel is Fragment. Flatten merges events that compare equal, flattens
 * events and action groups, then hands off to child flattening when the object is an object list.
 * AbsoluteId and GetRelativeId both walk ObjectParent links, so parents must be set before ids are
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Links;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse.Drag;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// Base class defining an object, or a container for events and variables.
    /// </summary>
    public abstract class bwObject : bwInfiniteLifetimeMarshalByRefObject, IPlayerEvents
    {
        #region Public Static Data

        /// <summary>
        /// Reserved names that begin with an underscore; GetRelativeId writes the text of
        /// REF_PARENT as its own literal, so changing that constant alone does not change the paths
        /// it builds.
        /// </summary>
        public const string REF_THIS = "_this";
        public const string REF_PARENT = "_parent";
        public const string REF_PLAYER = "_player";
        public const string REF_PLAYERVARS = "_playerVars";
        public const string REF_CURRENT_SLIDE = "_currentSlide";
        public const string REF_CHILDREN = "_children";
        public const string REF_OWNER = "_owner";
        /// <summary>
        /// Unlike the names above, these three start with an ampersand and end with a dot, so they
        /// are prefixes rather than whole names.
        /// </summary>
        public const string VARIABLE_PLAYER_REF = "&_player.";
        public const string VARIABLE_PLAYERVARS_REF = "&_playerVars.";
        public const string VARIABLE_SLIDE_REF = "&slide.";

        #endregion

        #region Member Variables

        /// <summary>
        /// Null until AddVariable or the Variables setter supplies a list.
        /// </summary>
        private List<bwVariable> m_lVariables;
        /// <summary>
        /// Null until AddActionGroup or the ActionGroups setter runs; Flatten replaces it with a
        /// new list holding the same groups.
        /// </summary>
        private List<bwActionGroup> m_lActionGroups;
        /// <summary>
        /// Null until AddEvent, FindEvent with create, or the Events setter runs; Flatten replaces
        /// it with a merged list.
        /// </summary>
        private List<bwEvent> m_lEvents;
        /// <summary>
        /// Defaults to Auto, the zero value of ConformanceLevel; only Fragment changes output, by
        /// making all three ShouldSerialize methods return false.
        /// </summary>
        private System.Xml.ConformanceLevel m_ConformanceLevel;

        /// <summary>
        /// Link to the owning object; AbsoluteId, GetAbsolutePath and GetRelativeId follow it
        /// upward, so the chain must end at an object whose parent is null.
        /// </summary>
        protected bwObject m_oParent;

        /// <summary>
        /// Holds only this object's own id segment, never a full path; AbsoluteId joins these
        /// segments with dots.
        /// </summary>
        protected string m_strId = string.Empty;

        #endregion

        /// <summary>
        /// Protected because the class is abstract; the id stays empty until set.
        /// </summary>
        protected bwObject()
        {
        }

        protected bwObject(string strId)
        {
            m_strId = strId;
        }

        /// <summary>
        /// Gets or sets the conformance level used when serializing.
        /// </summary>
        /// <value>The conformance level.</value>
        [XmlIgnore]
        [JsonIgnore]
        public System.Xml.ConformanceLevel ConformanceLevel
        {
            get { return m_ConformanceLevel; }
            set { m_ConformanceLevel = value; }
        }

        /// <summary>
        /// Flattens all of the children in this object.
        /// Synchronizes all events.
        /// </summary>
        public virtual void Flatten()
        {
            // Events whose Actions or inner Actions list is null are dropped here, so after
            // Flatten only events that carry actions remain.
            if (m_lEvents != null)
            {
                var smEvents = new List<bwEvent>();
                foreach (var evt in m_lEvents)
                {
                    if (evt.Actions != null && evt.Actions.Actions != null)
                    {
                        // Duplicates are found with bwEvent.Equals, so events that compare equal
                        // become one: the first in list order is kept and each later one is merged
                        // into it.
                        var existing = smEvents.Find(@var => @var.Equals(evt));
                        if (existing == null)
                            smEvents.Add(evt);
                        else
                            existing.Merge(evt);
                    }
                }

                // Events are flattened only after merging, so actions merged in are flattened too.
                foreach (var e in smEvents)
                    e.Flatten();

                // The field is replaced, not edited, so a list reference obtained earlier from
                // Events no longer reflects this object.
                m_lEvents = smEvents;
            }

            if (m_lActionGroups != null)
            {
                // The same groups go into a new list; each is flattened in place and the new list
                // then replaces the field.
                var agCopy = new List<bwActionGroup>(m_lActionGroups);
                foreach (var t in agCopy) 
                    t.Flatten();
                m_lActionGroups = agCopy;
            }

            // Child objects are flattened last, after this object's own events and action groups.
            if (this is bwIObjectList list) 
                list.FlattenObjects();
        }      

        /// <summary>
        /// Removes the event.
        /// </summary>
        /// <param name="e">The e.</param>
        public void RemoveEvent(bwEvent e)
        {
            // List.Remove matches with Equals and removes only the first match; nothing happens
            // when the list is null or no event matches.
            m_lEvents?.Remove(e);
        }

        /// <summary>
        /// Finds all events.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public List<T> FindAllEvents<T>() where T : bwEvent
        {
            // Compares the exact runtime type, so subclasses of T are left out; a list is always
            // returned, empty when there are no events.
            return m_lEvents != null 
                ? m_lEvents.Where(evt => evt.GetType() == typeof(T)).Cast<T>().ToList() 
                : new List<T>();
        }

        /// <summary>
        /// Finds the event.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public virtual T FindEvent<T>() where T : bwEvent
        {
            // Returns the first event whose runtime type is exactly T, or null when none matches
            // or no list exists.
            return m_lEvents?.Find(evt => evt.GetType() == typeof(T)) as T;
        }

        /// <summary>
        /// Finds the event.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="create">if set to <c>true</c> [create].</param>
        /// <returns></returns>
        public bwEvent FindEvent(Type eventType, bool create = true)
        {
            // Exact type match as in FindEvent<T>; an existing event is returned even when create
            // is false.
            var existing = m_lEvents?.Find(evt => evt.GetType() == eventType);
            if (existing != null)
                return existing;

            if (!create)
                return null;

            // Activator needs a public parameterless constructor on eventType, and the cast throws
            // if the created object is not a bwEvent.
            var created = (bwEvent)Activator.CreateInstance(eventType);
            if (created != null)
            {
                if (m_lEvents == null) 
                    m_lEvents = new List<bwEvent>();
                // The new event is appended directly, not through AddEvent, so a later call with
                // the same type finds and returns this instance.
                m_lEvents.Add(created);
            }
            return created;
        }

        /// <summary>
        /// Adds the variable.
        /// </summary>
        /// <param name="oVar">The o var.</param>
        public bwVariable AddVariable(bwVariable oVar)
        {
            if (m_lVariables == null)
                m_lVariables = new List<bwVariable>();
            // The first variable with a given name wins: a duplicate name is not added, yet the
            // argument is still returned, so the caller may hold a variable that is not in the
            // list.
            if (m_lVariables.Find(v => v.Name == oVar.Name) == null)
                m_lVariables.Add(oVar);
            return oVar;
        }

        /// <summary>
        /// Adds the variable.
        /// </summary>
        /// <param name="strName">Name of the string.</param>
        /// <param name="vtType">Type of the vt.</param>
        /// <param name="strValue">The string value.</param>
        /// <param name="bResume"></param>
        public bwVariable AddVariable(string strName, eVarType vtType, string strValue, bool bResume = true)
        {
            // Returns the variable built here even when AddVariable skipped it because the name
            // already exists; FindVariable gives the stored one.
            var oVar = new bwVariable(strName, vtType, strValue, bResume);
            AddVariable(oVar);
            return oVar;
        }

        /// <summary>
        /// Finds the variable.
        /// </summary>
        /// <param name="strName">Name of the string.</param>
        /// <returns></returns>
        public bwVariable FindVariable(string strName)
        {
            // Exact, case-sensitive name match; null when there is no list or no match.
            return m_lVariables?.Find(@var => @var.Name == strName);
        }

        /// <summary>
        /// Adds the action group.
        /// </summary>
        /// <param name="agGroup">The action group.</param>
        public void AddActionGroup(bwActionGroup agGroup)
        {
            if (m_lActionGroups == null)
                m_lActionGroups = new List<bwActionGroup>();
            // No duplicate check here, unlike AddVariable, so FindActionGroup returns only the
            // first of several groups with one name.
            m_lActionGroups.Add(agGroup);
        }

        /// <summary>
        /// Adds a new action group with the given name.
        /// </summary>
        /// <param name="strName">Name of the action group.</param>
        /// <returns></returns>
        public bwActionGroup AddActionGroup(string strName)
        {
            var agGroup = new bwActionGroup(strName);
            AddActionGroup(agGroup);
            return agGroup;
        }

        /// <summary>
        /// Finds the action group.
        /// </summary>
        /// <param name="strName">Name of the action group.</param>
        /// <returns></returns>
        public bwActionGroup FindActionGroup(string strName)
        {
            // Returns the first group whose name matches exactly, or null.
            return m_lActionGroups?.Find(ag => ag.Name == strName);
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public object Tag { get; set; }

        /// <summary>
        /// Gets the absolute id.
        /// </summary>
        /// <value>The absolute id.</value>
        [XmlIgnore]
        [JsonIgnore]
        public string AbsoluteId
        {
            get
            {
                // Example: a root with id scene, its child slide1 and that child's child btn give
                // scene.slide1.btn; a root returns its own id alone.
                var strAbsoluteId = m_strId;
                if (m_oParent != null)
                    strAbsoluteId = m_oParent.AbsoluteId + "." + m_strId;
                return strAbsoluteId;
            }
        }

        private List<bwObject> GetAbsolutePath()
        {
            // Path from this object up to the root, leaf first; GetRelativeId reverses it.
            var lAbsPath = new List<bwObject>
                {
                    this
                };

            if (m_oParent != null)
                lAbsPath.AddRange(m_oParent.GetAbsolutePath());

            return lAbsPath;
        }


        /// <summary>
        /// Builds a dotted reference from this object to oTarget: one _parent for each entry of
        /// this object's path below the shared prefix, then the target's ids below that prefix.
        /// Example: this path root, s1, a and target path root, s2, b share one entry, giving
        /// _parent._parent.s2.b.
        /// </summary>
        public string GetRelativeId(bwObject oTarget)
        {
            var strRef = "";
            // Length of the shared prefix of both root-first paths.
            var iSameCnt = 0;

            var lAbsPathThis = GetAbsolutePath();
            var lAbsTargetThis = oTarget.GetAbsolutePath();

            // Both lists now start at the root, so index 0 compares the roots and the shared
            // prefix is counted from there; neither list is ever empty because each holds at least
            // its own object.
            lAbsTargetThis.Reverse();
            lAbsPathThis.Reverse();

            //if scene is =player root (should be)
            if (lAbsTargetThis[0] == lAbsPathThis[0])
            {
                //get the same to get rid of
                while (iSameCnt < lAbsTargetThis.Count &&
                    iSameCnt < lAbsPathThis.Count && lAbsTargetThis[iSameCnt] == lAbsPathThis[iSameCnt])
                    iSameCnt++;

                //save the _this to get to the player and below
                for (var i = iSameCnt; i < lAbsPathThis.Count; i++)
                    strRef += "_parent.";

                //save the rest of thie abslute target id, if there's anymore
                if (iSameCnt != lAbsTargetThis.Count)
                {
                    // Stops one short of the end because the last entry is oTarget itself, whose
                    // id is appended next without a trailing dot.
                    for (var i = iSameCnt; i < lAbsTargetThis.Count - 1; i++)
                        strRef += lAbsTargetThis[i].Id + ".";
                    strRef += oTarget.Id;
                }
            }

            // Trims the dot left when only _parent segments were added. Different roots or a
            // target equal to this object give an empty string; an ancestor target gives only
            // _parent segments, and a descendant gives only ids.
            return strRef.TrimEnd('.');
        }

        /// <summary>
        /// Gets or sets the parent object.
        /// </summary>
        /// <value>The parent object.</value>
        [XmlIgnore]
        [JsonIgnore]
        public bwObject ObjectParent
        {
            get { return m_oParent; }
            // AbsoluteId and relative ids are computed on each read, so setting the parent changes
            // them for this object and every descendant.
            set { m_oParent = value; }
        }

        /// <summary>
        /// Determines whether [is event supported] [the specified event].
        /// </summary>
        /// <param name="evt">The event.</param>
        /// <returns>
        /// 	<c>true</c> if [is event supported] [the specified event]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsEventSupported(bwEvent evt)
        {
            // Exact type comparison: in this base class only these three event types pass, and
            // their subclasses do not.
            var strvt = evt.GetType();

            return strvt == typeof(bwEvtVariableChange)
                || strvt == typeof(bwEvtPropertyChange)
                || strvt == typeof(bwEvtCustomObject);
        }

        /// <summary>
        /// Adds the event.
        /// </summary>
        /// <param name="evt">The event.</param>
        public void AddEvent(bwEvent evt)
        {
            ThrowIfUnsupported(evt);
            if (m_lEvents == null)
                m_lEvents = new List<bwEvent>();
            // Appends without a duplicate check, while FindEvent returns only the first event of a
            // type.
            m_lEvents.Add(evt);
        }

        public void ThrowIfUnsupported(bwEvent e)
        {
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        [XmlAttribute("id")]
        [JsonProperty]
        public string Id
        {
            get { return m_strId; }
            // Changing the id changes AbsoluteId for this object and every descendant.
            set { m_strId = value; }
        }

        /// <summary>
        /// Gets or sets the friendly name.
        /// </summary>
        /// <value>The friendly name.</value>
        [XmlIgnore]
        [JsonIgnore]
        public virtual string FriendlyName { get; set; }

        /// <summary>
        /// Should we serialize the variables?
        /// </summary>
        public bool ShouldSerializeVariables()
        {
            // XmlSerializer and Json.NET both call ShouldSerializeVariables to decide whether to
            // write Variables; a null or empty list, or Fragment conformance, leaves it out.
            return m_lVariables != null && m_lVariables.Count > 0 && ConformanceLevel != System.Xml.ConformanceLevel.Fragment;
        }

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        /// <value>The variables.</value>
        [XmlArray("variables")]
        [XmlArrayItem(typeof(bwVariable), ElementName = "variable")]
        [JsonProperty]
        public List<bwVariable> Variables
        {
            get { return m_lVariables; }
            set { m_lVariables = value; }
        }

        /// <summary>
        /// Should we serialize the action groups?
        /// </summary>
        public bool ShouldSerializeActionGroups()
        {
            // Same rule as for Variables, applied to ActionGroups.
            return m_lActionGroups != null && m_lActionGroups.Count > 0 && ConformanceLevel != System.Xml.ConformanceLevel.Fragment;
        }

        /// <summary>
        /// Gets or sets the action groups.
        /// </summary>
        /// <value>The action groups.</value>
        [XmlArray("actiongroups")]
        [XmlArrayItem(typeof(bwActionGroup), ElementName = "actiongroup")]
        [JsonProperty]
        [JsonConverter(typeof(KeyedCollectionJsonConverter<bwActionGroup>))]
        public List<bwActionGroup> ActionGroups
        {
            get { return m_lActionGroups; }
            set { m_lActionGroups = value; }
        }

        /// <summary>
        /// Should we serialize events?
        /// </summary>
        public bool ShouldSerializeEvents()
        {
            // Same rule applied to Events; Flatten can drop every event, which then leaves the
            // element out.
            return m_lEvents != null && m_lEvents.Count > 0 && ConformanceLevel != System.Xml.ConformanceLevel.Fragment;
        }

        #region Event Accessors

        /// <summary>
        /// Each event subtype is mapped to its own element name; a new event type needs an entry
        /// here to be written as XML.
        /// </summary>
        [XmlArray("events")]
        [XmlArrayItem(typeof(bwEvtVariableChange), ElementName = "onvarchanged")]
        [XmlArrayItem(typeof(bwEvtPropertyChange), ElementName = "onpropchanged")]
        [XmlArrayItem(typeof(bwEvtHostEvent), ElementName = "onhostevent")]
        [XmlArrayItem(typeof(bwEvtClientEvent), ElementName = "onclientevent")]
        [XmlArrayItem(typeof(bwEvtTransitionIn), ElementName = "ontransitionin")]
        [XmlArrayItem(typeof(bwEvtTransitionInComplete), ElementName = "ontransitionincomplete")]
        [XmlArrayItem(typeof(bwEvtTransitionOut), ElementName = "ontransitionout")]
        [XmlArrayItem(typeof(bwEvtTransitionOutComplete), ElementName = "ontransitionoutcomplete")]
        [XmlArrayItem(typeof(bwEvtOnScreen), ElementName = "ononscreen")]
        [XmlArrayItem(typeof(bwEvtOffScreen), ElementName = "onoffscreen")]
        [XmlArrayItem(typeof(bwEvtTopmostLayer), ElementName = "ontopmostlayer")]
        [XmlArrayItem(typeof(bwEvtEndTopmostLayer), ElementName = "endtopmostlayer")]
        [XmlArrayItem(typeof(bwEvtSlideStart), ElementName = "onslidestart")]
        [XmlArrayItem(typeof(bwEvtTimelineComplete), ElementName = "ontimelinecomplete")]
        [XmlArrayItem(typeof(bwEvtAllOpenTimelinesComplete), ElementName = "onallopentimelinescomplete")]
        [XmlArrayItem(typeof(bwEvtRollover), ElementName = "onrollover")]
        [XmlArrayItem(typeof(bwEvtRollout), ElementName = "onrollout")]
        [XmlArrayItem(typeof(bwEvtRelease), ElementName = "onrelease")]
        [XmlArrayItem(typeof(bwEvtReleaseOutside), ElementName = "onreleaseoutside")]
        [XmlArrayItem(typeof(bwEvtClickOutside), ElementName = "onclickoutside")]
        [XmlArrayItem(typeof(bwEvtPress), ElementName = "onpress")]
        [XmlArrayItem(typeof(bwEvtDoubleClick), ElementName = "ondoubleclick")]
        [XmlArrayItem(typeof(bwEvtOnClickOutsideObjects), ElementName = "onclickoutsideobjects")]
        [XmlArrayItem(typeof(bwEvtRightPress), ElementName = "onrightpress")]
        [XmlArrayItem(typeof(bwEvtRightRelease), ElementName = "onrightrelease")]
        [XmlArrayItem(typeof(bwEvtCustomObject), ElementName = "onobjectevent")]
        [XmlArrayItem(typeof(bwEvtNextSlide), ElementName = "onnextslide")]
        [XmlArrayItem(typeof(bwEvtFinishSlide), ElementName = "onfinishslide")]
        [XmlArrayItem(typeof(bwEvtPrevSlide), ElementName = "onprevslide")]
        [XmlArrayItem(typeof(bwEvtSubmitSlide), ElementName = "onsubmitslide")]
        [XmlArrayItem(typeof(bwEvtSubmitAllSlide), ElementName = "onsubmitallslide")]
        [XmlArrayItem(typeof(bwEvtSwipeLeft), ElementName = "onswipeleft")]
        [XmlArrayItem(typeof(bwEvtSwipeRight), ElementName = "onswiperight")]
        [XmlArrayItem(typeof(bwEvtOnBeforeSlideJump), ElementName = "onbeforeslidejump")]
        [XmlArrayItem(typeof(bwEvtBeforeSlideIn), ElementName = "onbeforeslidein")]
        [XmlArrayItem(typeof(bwEvtDragStart), ElementName = "ondragstart")]
        [XmlArrayItem(typeof(bwEvtDragEnd), ElementName = "ondragend")]
        [XmlArrayItem(typeof(bwEvtDragConnect), ElementName = "ondragconnect")]
        [XmlArrayItem(typeof(bwEvtDragDisconnect), ElementName = "ondragdisconnect")]
        [XmlArrayItem(typeof(bwEvtDragOver), ElementName = "ondragover")]
        [XmlArrayItem(typeof(bwEvtDragOut), ElementName = "ondragout")]
        [XmlArrayItem(typeof(bwEvtDragPathMouseEnd), ElementName = "ondragpathmouseend")]
        [XmlArrayItem(typeof(bwEvtLinkRelease), ElementName = "onlinkrelease")]
        [XmlArrayItem(typeof(bwEvtLinkPress), ElementName = "onlinkpress")]
        [XmlArrayItem(typeof(bwEvtLinkRollover), ElementName = "onlinkrollover")]
        [XmlArrayItem(typeof(bwEvtLinkRollout), ElementName = "onlinkrollout")]
        [XmlArrayItem(typeof(bwEvtKeyPressed), ElementName = "onkeypress")]
        [XmlArrayItem(typeof(bwEvtAnyKeyPressed), ElementName = "onanykeypress")]
        [XmlArrayItem(typeof(bwEvtReceiveFocus), ElementName = "onreceivefocus")]
        [XmlArrayItem(typeof(bwEvtLoseFocus), ElementName = "onlosefocus")]
        [XmlArrayItem(typeof(bwEvtCustomSlide), ElementName = "oncustomslideevent")]
        [XmlArrayItem(typeof(bwEvtZoomOpened), ElementName = "onzoomopened")]
        [XmlArrayItem(typeof(bwEvtZoomClosed), ElementName = "onzoomclosed")]
        [XmlArrayItem(typeof(bwEvtCollisionStart), ElementName = "oncollisionstart")]
        [XmlArrayItem(typeof(bwEvtCollisionEnd), ElementName = "oncollisionend")]
        [XmlArrayItem(typeof(bwEvtAnimationComplete), ElementName = "onanimationcomplete")]
        [XmlArrayItem(typeof(bwEvtMoveComplete), ElementName = "onmovecomplete")]
        [XmlArrayItem(typeof(bwEvtMediaComplete), ElementName = "onmediacomplete")]
        [JsonProperty]
        public List<bwEvent> Events
        {
            get { return m_lEvents; }
            set
            {
                // Stores the caller's list itself, so later changes to that list show through this
                // object.
                m_lEvents = value;
                if (value == null) 
                    return;
                foreach (var t in value) 
                    ThrowIfUnsupported(t);
            }
        }

        #endregion
   
        /// <summary>
        /// Passes the same slide reference and path to the Actions of each action group where
        /// Actions is not null, and to every event.
        /// </summary>
        public virtual void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            if (ActionGroups != null)
            {
                foreach (var ag in ActionGroups)
                {
                    ag.Actions?.AddSlideMapLink(slideRef, absolutePath);
                }
            }
            if (Events != null)
                foreach (var evt in Events)
                    evt.AddSlideMapLink(slideRef, absolutePath);
        }
    }
}
