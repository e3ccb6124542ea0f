using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media.Animation;


using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;

using Point = System.Windows.Point;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    #region Expanding Label Object

    /// <summary>
    /// A expanding label object.
    /// </summary>
    public sealed class bwObjExpandingLabel : bwStageObject
    {
        #region "Constants"

        /// <summary>
        /// Element name used when this object is written to or read from XML.
        /// </summary>
        public const string XML_NODE_NAME = "expandinglabel";

        public const string ACTION_TOGGLE_CONTENT = "togglecontent";
        public const string ACTION_SHOW_TITLE = "showtitle";
        public const string ACTION_HIDE_TITLE = "hidetitle";
        public const string ACTION_SHOW_COMPLETE = "showcomplete";
        public const string ACTION_HIDE_COMPLETE = "hidecomplete";

        public const string EVENT_CONTENT_IN = "contentin";
        public const string EVENT_CONTENT_IN_COMPLETE = "contentincomplete";
        public const string EVENT_CONTENT_OUT = "contentout";
        public const string EVENT_CONTENT_OUT_COMPLETE = "contentoutcomplete";

        public const string PROP_EXPANDED = "Expanded";

        public const string COLOR_BG = "bg";
        public const string COLOR_BORDER = "border";

        #endregion

        #region "Fields"

        /// <summary>
        /// The expanding labels height when expanded.
        /// </summary>
        private int m_nContentHeight;

        /// <summary>
        /// Defaults to a one-pixel border when the attribute is absent from the data.
        /// </summary>
        private int m_nBorderWidth = 1;

        /// <summary>
        /// The expanding label animation type.
        /// </summary>
        private eExpandingLabelAnimationType m_eAnimationType = eExpandingLabelAnimationType.full;

        /// <summary>
        /// The expanding label's X offset for the arrow button.
        /// </summary>
        private int m_nArrowXPos;

        /// <summary>
        /// The expanding label's Y offset for the arrow button.
        /// </summary>
        private int m_nArrowYPos;

        /// <summary>
        /// The expanding label's child object list.
        /// </summary>
        private bwStageObjectList m_lObjects;
        /// <summary>
        /// Whether or not the expanding label should hide its close button/close period.
        /// </summary>
        private bool m_bShowCloseButton;

        /// <summary>
        /// Serialized as a "textlib" array of "textdata" elements; stays null when nothing is
        /// loaded.
        /// </summary>
        private List<bwTextData> m_lTextLib;

        #endregion

        #region "Methods - Public"

        /// <summary>
        /// Updates the objects X, Y, Width, Height margins.
        /// </summary>
        public override void UpdateMargins()
        {
            // The margins are fixed constants for every expanding label and do not depend on any
            // of its properties.
            this.m_nMarginTop = bwMargins.EXPANDING_LABEL_MARGIN_TOP;
            this.m_nMarginBottom = bwMargins.EXPANDING_LABEL_MARGIN_BOTTOM;
            this.m_nMarginLeft = bwMargins.EXPANDING_LABEL_MARGIN_LEFT;
            this.m_nMarginRight = bwMargins.EXPANDING_LABEL_MARGIN_RIGHT;
        }

        /// <summary>
        /// Adds link release events on top of whatever the base class accepts. It is checked first,
        /// so a link release is accepted whatever the base answers.
        /// </summary>
        public override bool IsEventSupported(Player.Events.bwEvent evt)
        {
            Type type = evt.GetType();
            // An exact type match, so subclasses of the link release event fall through to the
            // base check.
            if (type == typeof(Player.Events.Object.Links.bwEvtLinkRelease))
            {
                return true;
            }
            return base.IsEventSupported(evt);
        }

        public void AddObject(bwStageObject oObject)
        {
            // The child list is created lazily, so Objects stays null until the first child is
            // added.
            if (m_lObjects == null)
            {
                m_lObjects = new bwStageObjectList();
            }
            // The parent is assigned before the child joins the list, so a child in the list
            // always points back to this label.
            oObject.ObjectParent = this;
            m_lObjects.Add(oObject);
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets the animation type.
        /// </summary>
        [XmlAttribute("animationtype")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "animationtype")]
        public eExpandingLabelAnimationType AnimationType
        {
            get { return m_eAnimationType; }
            set { m_eAnimationType = value; }
        }

        /// <summary>
        /// Gets or sets whether the object shows or hides its close button/close period.
        /// </summary>
        [XmlAttribute("showclosebutton")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "showclosebutton")]
        public bool ShowCloseButton
        {
            get { return m_bShowCloseButton; }
            set { m_bShowCloseButton = value; }
        }


        /// <summary>
        /// Gets or sets the expanding label's expanded height.
        /// </summary>
        [XmlAttribute("contentheight")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "contentheight")]
        public int ContentHeight
        {
            get { return m_nContentHeight; }
            set { m_nContentHeight = value; }
        }

        /// <summary>
        /// Gets or sets the expanding label's border.
        /// </summary>
        [XmlAttribute("borderwidth")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "borderwidth")]
        public int BorderWidth
        {
            get { return m_nBorderWidth; }
            set { m_nBorderWidth = value; }
        }

        /// <summary>
        /// Gets or sets the  expanding label's X offset for the arrow button.
        /// </summary>
        [XmlAttribute("arrowxpos")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "arrowxpos")]
        public int ArrowXPos
        {
            get { return m_nArrowXPos; }
            set { m_nArrowXPos = value; }
        }

        /// <summary>
        /// Gets or sets the expanding label's Y offset for the arrow button.
        /// </summary>
        [XmlAttribute("arrowypos")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "arrowypos")]
        public int ArrowYPos
        {
            get { return m_nArrowYPos; }
            set { m_nArrowYPos = value; }
        }

        /// <summary>
        /// Gets or sets the expanding label's child object list.
        /// </summary>
        [XmlElement("objects")]
        public bwStageObjectList Objects
        {
            get { return m_lObjects; }
            set { m_lObjects = value; }
        }


        /// <summary>
        /// Sets the textlib for the object.
        /// </summary>
        [XmlArray("textlib")]
        [XmlArrayItem(typeof(bwTextData), ElementName = "textdata")]
        public List<bwTextData> TextLib
        {
            get { return m_lTextLib; }
            set { m_lTextLib = value; }
        }
        #endregion

        #region slideMap
        /// <summary>
        /// The label's own links are recorded first, then every child's. A label without children
        /// only reports its own.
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
        /// The label's own assets are recorded first, then the children's assets. A null child list
        /// is skipped.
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
