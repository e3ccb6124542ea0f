/*
 * Defines the object-targeting actions as plain serializable data: each names its target with a
 * bwValueRef plus any parameters, mapped to XML elements and attributes and to JSON keys, with
 * XML_NODE_NAME giving the node each class is read from and written to. Most classes override
 * Equals and GetHashCode to compare the same fields they serialize. bwActZoomPan is the only class
 * with serialization-time behaviour: deciding whether to write its asset id also registers its
 * background image in the shared asset library and updates the id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Newtonsoft.Json;

using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.SlideMap;


using Zaldaren.Bridgewater.Frame;
namespace Zaldaren.Bridgewater.Player.Actions.Object
{
    /// <summary>
    /// Action to move an object over a timeline
    /// </summary>
    public sealed class bwActMove : bwAction
    {
        /// <summary>
        /// Name of the XML node this action is read from and written to; each action class in this
        /// file declares its own.
        /// </summary>
        public const string XML_NODE_NAME = "move";
        /// <summary>
        /// The ObjRef of the object to move
        /// </summary>
        bwValueRef m_oObjRef;
        private int m_nDuration;
        /// <summary>
        /// The field initializer gives quadratic easing even when the parameterless constructor is
        /// used, while the easing direction stays at the enum's default value.
        /// </summary>
        private eEasingType m_oEasing = eEasingType.quadratic;
        private eEasingDirection m_oEasingDirection;

        /// <summary>
        /// Ordered list of path segments, serialized as the path array with one segment element per
        /// item.
        /// </summary>
        private List<bwSegment> m_lSegments;
    
        /// <summary>
        /// Creates the empty segment list so AddSegment and the Segments count in Equals and
        /// GetHashCode work on a fresh instance.
        /// </summary>
        public bwActMove()
        {
            m_lSegments = new List<bwSegment>();
        }

        /// <summary>
        /// Convenience form for a plain string reference, fixing quadratic easing with easein
        /// direction.
        /// </summary>
        public bwActMove(string strObjectRef, int nDuration) :
                this(eValueType.str, strObjectRef, nDuration, eEasingType.quadratic, eEasingDirection.easein)
        {

        }

        /// <summary>
        /// Chains to the parameterless constructor first so the segment list exists before the
        /// other fields are set.
        /// </summary>
        public bwActMove(eValueType type, string strObjectRef, int nDuration, eEasingType oEasing = eEasingType.quadratic, eEasingDirection oEasingDir = eEasingDirection.easein)
            : this()
        {
            m_oObjRef = new bwValueRef(type, strObjectRef);
            m_nDuration = nDuration;
            m_oEasing = oEasing;
            m_oEasingDirection = oEasingDir;
        }

        /// <summary>
        /// Segments are appended in call order, and that order matters because Equals compares
        /// segments by index.
        /// </summary>
        public void AddSegment(bwSegment oSegment)
        {
            m_lSegments.Add(oSegment);
        }

        /// <summary>
        /// Duration and the two easing properties carry only XML attributes, so Json.NET writes
        /// them under their property names.
        /// </summary>
        [XmlAttribute("duration")]
        public int Duration
        {
            get { return m_nDuration; }
            set { m_nDuration = value; }
        }

        [XmlAttribute("easing")]
        public eEasingType EasingType
        {
            get { return m_oEasing; }
            set { m_oEasing = value; }
        }

        [XmlAttribute("easingdir")]
        public eEasingDirection EasingDirection
        {
            get { return m_oEasingDirection; }
            set { m_oEasingDirection = value; }
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        [XmlArray("path")]
        [XmlArrayItem(typeof(bwSegment), ElementName = "segment")]
        [JsonProperty(PropertyName = "path")]
        public List<bwSegment> Segments
        {
            get { return m_lSegments; }
            set { m_lSegments = value; }
        }

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActMove;
            if (compareTo != null)
            {
                // Segment counts are compared before the loop so that every index the loop reads
                // exists in both lists.
                if (ObjectRef == compareTo.ObjectRef &&
                    Duration == compareTo.Duration &&
                    EasingDirection == compareTo.EasingDirection &&
                    EasingType == compareTo.EasingType &&
                    Segments.Count == compareTo.Segments.Count
                    )
                {
                    for (int i = 0; i < Segments.Count; ++i)
                    {
                        // Segments are matched pairwise with bwSegment's != operator, so the same
                        // segments in a different order make the actions unequal.
                        if (Segments[i] != compareTo.Segments[i])
                            return false;
                    }
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Throws when ObjectRef is null, which is the case after the parameterless constructor
            // until the property is set. Segments contributes only its count, which Equals also
            // compares.
            return ObjectRef.GetHashCode() ^
                Duration.GetHashCode() ^
                EasingDirection.GetHashCode() ^
                EasingType.GetHashCode() ^
                Segments.Count.GetHashCode()
                ;
        }
    }

    /// <summary>
    /// Action to move an object to a specific x,y location
    /// </summary>
    public sealed class bwActMoveTo : bwAction
    {
        public const string XML_NODE_NAME = "moveto";
        /// <summary>
        /// The ObjRef of the object to move
        /// </summary>
        bwValueRef m_oObjRef;
        bwValueRef m_oXPos;
        bwValueRef m_oYPos;
        bwValueRef m_oXOffset;
        bwValueRef m_oYOffset;
        /// <summary>
        /// Both offset flags default to true; they are written as the addoffsetx and addoffsety
        /// attributes.
        /// </summary>
        bool m_bAddOffsetX = true;
        bool m_bAddOffsetY = true;

        /// <summary>
        /// Only the offsets get defaults, numeric refs holding "0"; the object ref and both
        /// positions stay null until set.
        /// </summary>
        public bwActMoveTo()
        {
            m_oXOffset = new bwValueRef(eValueType.num, "0");
            m_oYOffset = new bwValueRef(eValueType.num, "0");
        }
        #region Properties
        [XmlAttribute("addoffsetx")]
        [JsonProperty(PropertyName = "addoffsetx")]
        public bool AddXOffset
        {
            get { return m_bAddOffsetX; }
            set { m_bAddOffsetX = value; }
        }

        [XmlAttribute("addoffsety")]
        [JsonProperty(PropertyName = "addoffsety")]
        public bool AddYOffset
        {
            get { return m_bAddOffsetY; }
            set { m_bAddOffsetY = value; }
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        /// <summary>
        /// XPos, YPos and the offsets have no JsonProperty, so Json.NET uses the property names as
        /// JSON keys.
        /// </summary>
        [XmlElement("xpos")]
        public bwValueRef XPos
        {
            get { return m_oXPos; }
            set { m_oXPos = value; }
        }

        [XmlElement("ypos")]
        public bwValueRef YPos
        {
            get { return m_oYPos; }
            set { m_oYPos = value; }
        }

        [XmlElement("xoffset")]
        public bwValueRef XOffset
        {
            get { return m_oXOffset; }
            set { m_oXOffset = value; }
        }

        [XmlElement("yoffset")]
        public bwValueRef YOffset
        {
            get { return m_oYOffset; }
            set { m_oYOffset = value; }
        }

        #endregion
    }

    /// <summary>
    /// Action used to send simple commands to an object, like 'play' or 'stop'
    /// The object is specified using an object ref
    /// </summary>
    public sealed class bwActObjectAction : bwAction
    {
        public const string XML_NODE_NAME = "object_action";
        /// <summary>
        /// The ObjRef of the object to perform the command on
        /// </summary>
        bwValueRef m_oObjRef;
        /// <summary>
        /// The string command to perform on the object, like "play" or "stop"
        /// </summary>
        String m_strCommand = "";

        public bwActObjectAction()
        {

        }
                
        /// <summary>
        /// Wraps the object reference string in a bwValueRef of the given type, which is plain
        /// string unless stated otherwise.
        /// </summary>
        public bwActObjectAction(String strCommand, String strObjRef, eValueType vtType = eValueType.str)
        {
            m_strCommand = strCommand;
            m_oObjRef = new bwValueRef(vtType, strObjRef);
        }

        [XmlAttribute("command")]
        public String Command
        {
            get { return m_strCommand; }
            set { m_strCommand = value; }
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActObjectAction;
            if (compareTo != null)
            {
                // Both the target ref, compared with bwValueRef's == operator, and the command
                // text must match.
                if (ObjectRef == compareTo.ObjectRef &&
                    Command == compareTo.Command)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Command starts as an empty string, so its hash is only a problem if it is explicitly
            // set to null; a null ObjectRef makes this throw.
            return ObjectRef.GetHashCode() ^ Command.GetHashCode();
        }
    }

    /// <summary>
    /// Action to reset an objects depth back to how it was when it was first displayed
    /// </summary>
    public sealed class bwActResetDepth : bwAction
    {
        /// <summary>
        /// Unlike move and object_action, the target here is serialized as a value element and JSON
        /// key rather than objref, as in sendtoback and setfocus.
        /// </summary>
        public const string XML_NODE_NAME = "resetdepth";
        /// <summary>
        /// The object whos depth you wish to reset
        /// </summary>
        [XmlElement("value")]
        [JsonProperty(PropertyName = "value")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }
        bwValueRef m_oObjRef;

        public bwActResetDepth()
        {

        }

        /// <summary>
        /// Builds the reference from the string and its value type, defaulting to a plain string.
        /// </summary>
        public bwActResetDepth(String strObjectRef, eValueType type = eValueType.str)
        {
            m_oObjRef = new bwValueRef(type, strObjectRef);
        }

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActResetDepth;
            if (compareTo != null)
            {
                // Equality depends on the target reference alone, since that is the only data this
                // action holds.
                if (ObjectRef == compareTo.ObjectRef)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ObjectRef.GetHashCode();
        }
    }

    /// <summary>
    /// Action to send a given object to back
    /// </summary>
    public sealed class bwActSendToBack : bwAction
    {
        /// <summary>
        /// Name of the XML node; the target is again stored under value, not objref.
        /// </summary>
        public const string XML_NODE_NAME = "sendtoback";
        /// <summary>
        /// Target string that represents the object you wish to send to back
        /// </summary>
        [XmlElement("value")]
        [JsonProperty(PropertyName = "value")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }
        
        bwValueRef m_oObjRef;

        public bwActSendToBack()
        {

        }

        public bwActSendToBack(String strObjectRef, eValueType type = eValueType.str)
        {
            m_oObjRef = new bwValueRef(type, strObjectRef);
        }

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActSendToBack;
            if (compareTo != null)
            {
                // As with resetdepth, only the target reference decides equality.
                if (ObjectRef == compareTo.ObjectRef)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ObjectRef.GetHashCode();
        }
    }

    /// <summary>
    /// Action to set the enabled property on a given WebObject or FlashObject
    /// </summary>
    public sealed class bwActSetEnabled : bwAction
    {
        public const string XML_NODE_NAME = "set_enabled";
        /// <summary>
        /// Target ref that represents the object on which we want to set the mouse enabling
        /// </summary>
        bwValueRef m_oObjRef;

        /// <summary>
        /// The enabled flag is itself a bwValueRef, so it can be a literal or a reference resolved
        /// elsewhere.
        /// </summary>
        bwValueRef m_oEnabled;

        public bwActSetEnabled()
        {

        }

        /// <summary>
        /// Turns the bool into a lowercase boolean literal: true.ToString() gives "True", and
        /// ToLowerInvariant makes it "true", stored with the boolean value type.
        /// </summary>
        public bwActSetEnabled(String strObjectRef, bool enabled) :
            this(eValueType.str, strObjectRef, eValueType.boolean, enabled.ToString().ToLowerInvariant())
        {

        }

        /// <summary>
        /// Builds both references from their type and string pairs; the other constructor routes
        /// through here.
        /// </summary>
        public bwActSetEnabled(eValueType typeObjectRef, String strObjectRef, eValueType typeEnabled, string strEnabled)
        {
            m_oObjRef = new bwValueRef(typeObjectRef, strObjectRef);

            m_oEnabled = new bwValueRef(typeEnabled, strEnabled);
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        [XmlElement("enabled")]
        public bwValueRef Enabled
        {
            get { return m_oEnabled; }
            set { m_oEnabled = value; }
        }


        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActSetEnabled;
            if (compareTo != null)
            {
                // Equal only when both the target and the enabled value refs match under
                // bwValueRef's == operator.
                if (ObjectRef == compareTo.ObjectRef &&
                    Enabled == compareTo.Enabled)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ObjectRef.GetHashCode() ^ Enabled.GetHashCode();
        }
    }

    /// <summary>
    /// Action to Set an object in focus
    /// </summary>
    public sealed class bwActSetFocus : bwAction
    {
        public const string XML_NODE_NAME = "setfocus";
        /// <summary>
        /// Target ref that represents the object on which we want to set the focus
        /// </summary>
        [XmlElement("value")]
        [JsonProperty(PropertyName = "value")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        bwValueRef m_oObjRef;

        [XmlAttribute("showrect")]
        [JsonProperty(PropertyName = "showrect")]
        public bool ShowRect
        {
            get { return m_bShowRect; }
            set { m_bShowRect = value; }
        }
        /// <summary>
        /// Showing the focus rectangle is on by default, both here and in the constructor's
        /// optional parameter.
        /// </summary>
        bool m_bShowRect = true;

        public bwActSetFocus()
        {

        }

        public bwActSetFocus(String strObjectRef, eValueType type = eValueType.str, bool bShowRect = true)
        {
            m_oObjRef = new bwValueRef(type, strObjectRef);
            m_bShowRect = bShowRect;
        }

        /// <summary>
        /// ShowRect takes part in equality, so focusing the same object with and without the
        /// rectangle gives unequal actions.
        /// </summary>
        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActSetFocus;
            if (compareTo != null)
            {
                if (ObjectRef == compareTo.ObjectRef &&
                    ShowRect == compareTo.ShowRect
                    )
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ObjectRef.GetHashCode() ^ ShowRect.GetHashCode();
        }
    }

    /// <summary>
    /// Action to set an object state on another object.
    /// </summary>
    public sealed class bwActSetObjectState : bwAction
    {
        public const string XML_NODE_NAME = "setobjstate";
        /// <summary>
        /// Target ref that represents the object on which we want to set a new state
        /// </summary>
        bwValueRef m_oObjRef;

        /// <summary>
        /// Target ref that represents the state object we want to set, or the string "default"
        /// to set the default state instead
        /// </summary>
        [XmlElement("stateref")]
        public bwValueRef StateRef
        {
            get { return m_oStateRef; }
            set { m_oStateRef = value; }
        }
        bwValueRef m_oStateRef;

        public bwActSetObjectState()
        {

        }

        /// <summary>
        /// Shorthand that treats both the object reference and the state name as plain strings.
        /// </summary>
        public bwActSetObjectState(String strObjectRef, String strStateName) :
                this(eValueType.str, strObjectRef, eValueType.str, strStateName)
        {

        }

        /// <summary>
        /// Lets the caller choose the object reference's type while the state is still a plain
        /// string name.
        /// </summary>
        public bwActSetObjectState(eValueType typeObjectRef, String strObjectRef, String strStateName) :
            this(typeObjectRef, strObjectRef, eValueType.str, strStateName)
        {

        }



        /// <summary>
        /// Full form that all other constructors chain to; it creates both value refs.
        /// </summary>
        public bwActSetObjectState(eValueType typeObjectRef, String strObjectRef, eValueType typeStateRef, String strStateRef)
        {
            m_oObjRef = new bwValueRef(typeObjectRef, strObjectRef);
            m_oStateRef = new bwValueRef(typeStateRef, strStateRef);
        }


        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActSetObjectState;
            if (compareTo != null)
            {
                // Compares the target and the state refs; both must match.
                if (ObjectRef == compareTo.ObjectRef &&
                    StateRef == compareTo.StateRef)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ObjectRef.GetHashCode() ^ StateRef.GetHashCode();
        }
    }

    /// <summary>
    /// Action to show an object within the width and height of the space allocated to its parent.
    /// </summary>
    public sealed class bwActShow : bwActDisplay, bwIActAnimation
    {
        public const string XML_NODE_NAME = "show";

        public bwActShow()
            : base()
        {

        }

        /// <summary>
        /// Forwards the reference and its type to bwActDisplay, passing zero for its two leading
        /// arguments.
        /// </summary>
        public bwActShow(String strObjRef, eValueType vtType = eValueType.str)
            : base(0, 0, strObjRef, vtType)
        {

        }
    }

    /// <summary>
    /// Action to trigger a client event on a web object
    /// </summary>
    public sealed class bwActTriggerWebObjectClientEvent : bwAction
    {
        public const string XML_NODE_NAME = "trigger_webobject_client_event";
        /// <summary>
        /// Target web object
        /// </summary>
        bwValueRef m_oObjRef;

        /// <summary>
        /// Name of the event to trigger on the web object
        /// </summary>
        string m_strEventName = "";

        public bwActTriggerWebObjectClientEvent()
        {

        }

        /// <summary>
        /// Full constructor.
        /// </summary>
        /// <param name="strEventName">name of the webobject event to call</param>
        /// <param name="oObjRef">reference to the webobject on which to call the event</param>
        public bwActTriggerWebObjectClientEvent(String strEventName, bwValueRef oObjRef)
        {
            // Stores the given bwValueRef instance as is, unlike the other constructors here that
            // build a new one from a string.
            m_strEventName = strEventName;
            m_oObjRef = oObjRef;
        }



        public override bool Equals(object obj)
        {
            // Relies on the base class Equals to accept obj before the direct cast below, rather
            // than using an as check.
            if (base.Equals(obj))
            {
                //check that it's the same type
                var compareTo = (bwActTriggerWebObjectClientEvent)obj;
                // Calls Equals on compareTo.ObjectRef, so a null ref on the other action throws,
                // and the event names must match exactly under ordinal comparison.
                return (compareTo.ObjectRef.Equals(ObjectRef)
                        && compareTo.EventName.Equals(EventName, StringComparison.Ordinal));
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Adds the type's hash to the ref and event name hashes instead of combining them with
            // XOR as the other classes here do.
            return GetType().GetHashCode() + ObjectRef.GetHashCode() + EventName.GetHashCode();
        }



        [XmlAttribute("eventname")]
        public string EventName
        {
            get { return m_strEventName; }
            set { m_strEventName = value; }
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

    }

    /// <summary>
    /// Holds a reference to a scroll object and a reference giving the height to apply to it.
    /// </summary>
    public sealed class bwActUpdateScrollHeight : bwAction
    {
        public const string XML_NODE_NAME = "updatescrollheight";
        /// <summary>
        /// The ref of the scroll object to update
        /// </summary>
        bwValueRef m_oScrollRef;
        bwValueRef m_oHeightRef;

        public bwActUpdateScrollHeight()
        {
        }

        /// <summary>
        /// Keeps the passed ref instances directly; nothing is copied or validated.
        /// </summary>
        public bwActUpdateScrollHeight(bwValueRef oScrollRef, bwValueRef oHeightRef)
        {
            m_oScrollRef = oScrollRef;
            m_oHeightRef = oHeightRef;
        }

        #region Properties
        /// <summary>
        /// JSON keys are given positionally here, which sets the same property name as PropertyName
        /// does elsewhere.
        /// </summary>
        [XmlElement("scrollref")]
        [JsonProperty("scrollref")]
        public bwValueRef ScrollRef
        {
            get { return m_oScrollRef; }
            set { m_oScrollRef = value; }
        }

        [XmlElement("height")]
        [JsonProperty("height")]
        public bwValueRef HeightRef
        {
            get { return m_oHeightRef; }
            set { m_oHeightRef = value; }
        }
        #endregion

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActUpdateScrollHeight;
            if (compareTo != null)
            {
                // Both the scroll target and the height ref must match for equality.
                if (ScrollRef == compareTo.ScrollRef &&
                    HeightRef == compareTo.HeightRef
                    )
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ScrollRef.GetHashCode() ^ HeightRef.GetHashCode();
        }
    }

    /// <summary>
    /// Same shape as updatescrollheight, but the second ref gives a position instead of a height.
    /// </summary>
    public sealed class bwActUpdateScrollPosition : bwAction
    {
        public const string XML_NODE_NAME = "updatescrollpos";
        /// <summary>
        /// The ref of the scroll object to update
        /// </summary>
        bwValueRef m_oScrollRef;
        bwValueRef m_oPosRef;

        public bwActUpdateScrollPosition()
        {
        }

        public bwActUpdateScrollPosition(bwValueRef oScrollRef, bwValueRef oPosRef)
        {
            m_oScrollRef = oScrollRef;
            m_oPosRef = oPosRef;
        }

        #region Properties
        [XmlElement("scrollref")]
        [JsonProperty("scrollref")]
        public bwValueRef ScrollRef
        {
            get { return m_oScrollRef; }
            set { m_oScrollRef = value; }
        }

        [XmlElement("pos")]
        [JsonProperty("pos")]
        public bwValueRef PositionRef
        {
            get { return m_oPosRef; }
            set { m_oPosRef = value; }
        }


        #endregion

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActUpdateScrollPosition;
            if (compareTo != null)
            {
                // Both the scroll target and the position ref must match for equality.
                if (ScrollRef == compareTo.ScrollRef &&
                    PositionRef == compareTo.PositionRef
                    )
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ScrollRef.GetHashCode() ^ PositionRef.GetHashCode();
        }
    }

    /// <summary>
    /// Action to scale and position the content of a specific object, similar to how the slide zoom transition works
    /// </summary>
    public sealed class bwActZoomPan : bwAction
    {
        public const string XML_NODE_NAME = "zoompan";

        /// <summary>
        /// Zeroes every coordinate and the duration; ZoomBgImage stays null and ZoomBgImageAssetId
        /// stays 0 until set.
        /// </summary>
        public bwActZoomPan()
        {
            this.Duration = 0;
            this.Height = 0;
            this.Width = 0;
            this.YPos = 0;
            this.XPos = 0;
            this.LastHeight = 0;
            this.LastWidth = 0;
            this.LastYPos = 0;
            this.LastXPos = 0;
        }

        /// <summary>
        /// Chains to the parameterless constructor, then sets the previous rectangle, the target
        /// rectangle and the duration.
        /// </summary>
        public bwActZoomPan(
            int nLastX,
            int nLastY,
            int nLastWidth,
            int nLastHeight,
            int nXPos,
            int nYPos,
            int nWidth,
            int nHeight,
            int nDuration,
            String strZoomBgImage
            ) :
            this()
        {
            this.LastXPos = nLastX;
            this.LastYPos = nLastY;
            this.LastWidth = nLastWidth;
            this.LastHeight = nLastHeight;

            this.XPos = nXPos;
            this.YPos = nYPos;
            this.Width = nWidth;
            this.Height = nHeight;

            this.Duration = nDuration;

            // A background asset is only created when a non-empty path is given; otherwise
            // ZoomBgImage stays null.
            if (!string.IsNullOrEmpty(strZoomBgImage))
            {
                this.ZoomBgImage = new bwAsset(bwAssetType.Image, null);
                this.ZoomBgImage.ImageType = eImageDataType.normal;
                this.ZoomBgImage.FlashUrl = strZoomBgImage;
                this.ZoomBgImage.MobileUrl = strZoomBgImage;
                // The Flash and mobile URLs keep the given path, while the HTML5 URL swaps its
                // extension, so "zoom/bg.swf" becomes "zoom/bg.png".
                this.ZoomBgImage.Html5Url = System.IO.Path.ChangeExtension(strZoomBgImage, ".png");
            }
        }

        [XmlAttribute("lastx")]
        [JsonProperty(PropertyName = "lastx")]
        public int LastXPos { get; set; }

        [XmlAttribute("lasty")]
        [JsonProperty(PropertyName = "lasty")]
        public int LastYPos { get; set; }

        [XmlAttribute("lastwidth")]
        [JsonProperty(PropertyName = "lastwidth")]
        public int LastWidth { get; set; }

        [XmlAttribute("lastheight")]
        [JsonProperty(PropertyName = "lastheight")]
        public int LastHeight { get; set; }

        [XmlAttribute("xpos")]
        [JsonProperty(PropertyName = "xPos")]
        public int XPos { get; set; }

        [XmlAttribute("ypos")]
        [JsonProperty(PropertyName = "yPos")]
        public int YPos { get; set; }

        [XmlAttribute("width")]
        public int Width { get; set; }

        [XmlAttribute("height")]
        public int Height { get; set; }

        [XmlAttribute("duration")]
        public int Duration { get; set; }

        /// <summary>
        /// The asset object itself is never serialized; only ZoomBgImageAssetId below is written,
        /// so it has to be in sync when saving.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bwAsset ZoomBgImage { get; set; }

        [XmlAttribute("staticimageassetid")]
        [JsonProperty(PropertyName = "staticimageassetid")]
        public int ZoomBgImageAssetId { get; set; }

        /// <summary>
        /// XmlSerializer and Json.NET call this before writing ZoomBgImageAssetId, and it is used
        /// to bring the id in line with the image first; it returns true in every path, so the
        /// attribute is always written.
        /// </summary>
        public bool ShouldSerializeZoomBgImageAssetId()
        {
            // Works only when the stored id differs from the image's Index; for example a freshly
            // built action has id 0, so an image whose Index is 7 gets registered and the id
            // becomes 7.
            if (this.ZoomBgImage != null && this.ZoomBgImageAssetId != this.ZoomBgImage.Index)
            {
                bwAssetLib oLib = bwContent.AssetLib;
                if (oLib != null)
                {
                    // The library returns the asset to keep, which replaces ZoomBgImage before its
                    // Index is read; with no library the id is left unchanged.
                    this.ZoomBgImage = oLib.AddAsset<bwAsset>(this.ZoomBgImage);
                    this.ZoomBgImageAssetId = this.ZoomBgImage.Index;
                }
            }
            else if (this.ZoomBgImage == null)
            {
                // With no background image the id is written as -1.
                this.ZoomBgImageAssetId = -1;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActZoomPan;
            if (compareTo != null)
            {
                // Compares every coordinate, the duration and the image with its == operator, but
                // not ZoomBgImageAssetId.
                if (this.Duration == compareTo.Duration &&
                    this.Height == compareTo.Height &&
                    this.LastHeight == compareTo.LastHeight &&
                    this.LastWidth == compareTo.LastWidth &&
                    this.LastXPos == compareTo.LastXPos &&
                    this.LastYPos == compareTo.LastYPos &&
                    this.Width == compareTo.Width &&
                    this.XPos == compareTo.XPos &&
                    this.YPos == compareTo.YPos &&
                    this.ZoomBgImage == compareTo.ZoomBgImage
                    )
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // XOR of every field Equals compares, with a null background image counting as 0 so a
            // missing image does not throw.
            return this.Duration.GetHashCode() ^
                this.Height.GetHashCode() ^
                this.LastHeight.GetHashCode() ^
                this.LastWidth.GetHashCode() ^
                this.LastXPos.GetHashCode() ^
                this.LastYPos.GetHashCode() ^
                this.Width.GetHashCode() ^
                this.XPos.GetHashCode() ^
                this.YPos.GetHashCode() ^
                (this.ZoomBgImage == null ? 0 : this.ZoomBgImage.GetHashCode())
                ;
        }
    }
}
