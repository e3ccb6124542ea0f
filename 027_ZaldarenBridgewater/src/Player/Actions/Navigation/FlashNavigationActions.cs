using System;
using System.Xml.Serialization;
using System.Text;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Bridgewater.Player.SlideMap;

namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Action to close all opened slide layers
    /// </summary>
    public sealed class bwActCloseAllSlideLayers : bwActNavigation
    {
        /// <summary>
        /// Carries no data; it relies on the type and its node name alone.
        /// </summary>
        public const string XML_NODE_NAME = "hideallslidelayers";
    }

    /// <summary>
    /// Action to close a window
    /// </summary>
    public sealed class bwActCloseWindow : bwActNavigation
    {
        public const string XML_NODE_NAME = "close_window";
        /// <summary>
        /// The window id to close
        /// </summary>
        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string WindowId
        {
            get { return m_strWindowId; }
            set { m_strWindowId = value; }
        }
        /// <summary>
        /// Starts as "" so GetHashCode works on a new instance; a null id set later makes it throw.
        /// </summary>
        private string m_strWindowId = "";

        public bwActCloseWindow()
        {

        }

        public bwActCloseWindow(String strWindowId)
        {
            m_strWindowId = strWindowId;
        }

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActCloseWindow;
            if (compareTo != null)
            {
                if (this.WindowId == compareTo.WindowId)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.WindowId.GetHashCode();
        }
    }

    /// <summary>
    /// Action to Close a window and go to a given slide
    /// </summary>
    public sealed class bwActCloseWindowGotoAndPlay : bwActNavigation
    {
        public const string XML_NODE_NAME = "closewndgotoslide";
        /// <summary>
        /// The window to remove
        /// </summary>
        bwValueRef m_oObjRef;
        /// <summary>
        /// The link type is used only when building slide map links. It is not serialized and does
        /// not take part in Equals.
        /// </summary>
        eSlideMapLinkType m_linkType;

        [XmlAttribute("closewindowid")]
        [JsonProperty(PropertyName = "closewindowid")]
        public string CloseWindowId
        {
            get { return m_strCloseWindowId; }
            set { m_strCloseWindowId = value; }
        }
        /// <summary>
        /// Both window ids default to "_current".
        /// </summary>
        private string m_strCloseWindowId = "_current";

        [XmlAttribute("slidewindowid")]
        [JsonProperty(PropertyName = "slidewindowid")]
        public string TargetWindow
        {
            get { return m_strWindowId; }
            set { m_strWindowId = value; }
        }
        private string m_strWindowId = "_current";

        [XmlAttribute("wndtype")]
        [JsonProperty(PropertyName = "wndtype")]
        public eWndType WindowType
        {
            get { return m_eWndType; }
            set { m_eWndType = value; }
        }
        eWndType m_eWndType;

        public bwActCloseWindowGotoAndPlay()
        {

        }

        /// <summary>
        /// Delegates with fixed defaults and then overwrites the window id and type with the
        /// caller's values. The object ref is always treated as a plain string.
        /// </summary>
        public bwActCloseWindowGotoAndPlay(String strObjRef, eSlideMapLinkType linkType, String strTargetWindow = "_current", eWndType wndType = eWndType.normal) :
            this(strObjRef, eValueType.str, "_current", eWndType.normal)
        {
            m_linkType = linkType;
            m_strWindowId = strTargetWindow;
            m_eWndType = wndType;
        }

        public bwActCloseWindowGotoAndPlay(String strObjRef, eValueType vtType = eValueType.str, String strTargetWindow = "_current", eWndType wndType = eWndType.normal)
        {
            m_oObjRef = new bwValueRef(vtType, strObjRef);
            m_strWindowId = strTargetWindow;
            m_eWndType = wndType;
        }

        [XmlElement("objref")]
        [JsonProperty(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }

        /// <summary>
        /// Tells the serializer to skip LinkType, so the value is lost on a round trip.
        /// </summary>
        public bool ShouldSerializeLinkType() { return false; }
        public eSlideMapLinkType LinkType
        {
            get { return m_linkType; }
            set { m_linkType = value; }
        }

        public override bool Equals(object obj)
        {
            //check that it's the same type
            var compareTo = obj as bwActCloseWindowGotoAndPlay;
            if (compareTo != null)
            {
                // Equality and the hash look only at ObjectRef; the window ids, window type and
                // link type are ignored.
                if (this.ObjectRef == compareTo.ObjectRef)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.ObjectRef.GetHashCode();
        }

        /// <summary>
        /// Adds this action's target to the slide map as an absolute link. It turns the legacy ref
        /// into a path that does not depend on where the action sits.
        /// </summary>
        public override void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            base.AddSlideMapLink(slideRef, absolutePath);
            if (this.ObjectRef != null)
            {
                //this code is pretty hacky... in particular because these legacy links aren't directly readable like the links in SendEvent actions
                //it's not always a path relative to this action, sometimes they can also target window objects or player object...
                string strPath = ObjectRef.Value;
                // "_player." refs are player-level variables, so the prefix is removed and no
                // parent resolution is done.
                if (strPath.StartsWith("_player.", StringComparison.Ordinal))
                {
                    //variables
                    //replace _player with nothing
                    strPath = strPath.Replace("_player.", string.Empty);
                }
                else if (strPath == "_parent")
                {
                    //a button, don't do anything with it
                    return;
                }
                else if (strPath == "_this")
                {
                    //a button, don't do anything with it
                    return;
                }
                else
                {
                    //variables relative to the particular object
                    var absolutePathArray = absolutePath.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                    int originalPathParts = absolutePathArray.Length;

                    //update the link to be absolute
                    string remainingText = strPath.Replace("_parent.", string.Empty);
                    // Counts the "_parent." prefixes that were removed. For example,
                    // "_parent._parent.x" leaves "x", giving 16/8 = 2 parents. The count also
                    // includes any "_parent." found later in the string.
                    int numParents = (strPath.Length - remainingText.Length) / "_parent.".Length;
                    // A trailing bare "_parent" counts as one more level.
                    if (remainingText == "_parent")
                    {
                        remainingText = string.Empty;
                        numParents += 1;
                    }

                    //construct the new path
                    StringBuilder strBuilder = new StringBuilder();
                    // Keeps the leading parts of absolutePath after dropping one part per parent.
                    // For example, "a.b.c" with 2 parents plus "x" gives "a.x". More parents than
                    // parts leaves only remainingText.
                    for (int k = 0; k < originalPathParts - numParents; ++k)
                    {
                        strBuilder.Append(absolutePathArray[k]);
                        strBuilder.Append('.');
                    }
                    strBuilder.Append(remainingText);

                    //set the new path
                    strPath = strBuilder.ToString();
                }
                // The link uses the LinkType set in code; deserialized instances carry the enum
                // default.
                slideRef.AddSlideLink(new bwSlideMapLink(strPath, this.LinkType, null));
            }

        }
    }
}
