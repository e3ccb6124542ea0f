using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Xml.Serialization;


using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    #region Scroll Area Object

    /// <summary>
    /// A scroll area object.
    /// </summary>
    public sealed class bwObjScrollArea : bwStageObject, bwIObjectList
    {
        #region "Constants"

        /// <summary>
        /// Element name used for XML serialization of scroll areas.
        /// </summary>
        public const string XML_NODE_NAME = "scrollarea";

        #endregion

        #region "Fields"

        /// <summary>
        /// The scroll areas content width.
        /// </summary>
        private int m_nContentWidth;


        /// <summary>
        /// The scroll areas content height.
        /// </summary>
        private int m_nContentHeight;

        /// <summary>
        /// The scroll areas child object list.
        /// </summary>
        private bwStageObjectList m_lObjects;
        #endregion

        #region "Methods - Public"

        /// <summary>
        /// Create a ScrollArea.
        /// </summary>
        public bwObjScrollArea()
        {
            // Do nothing.
        }

        /// <summary>
        /// The content size comes after the frame size and is given as width, then height. The
        /// content size may exceed the visible width and height.
        /// </summary>
        public bwObjScrollArea(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth,
             int nContentWidth, int nContentHeight, bool bResume = false)
         : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_nContentHeight = nContentHeight;
            m_nContentWidth = nContentWidth;
        }

        /// <summary>
        /// Constructor taking a drawing theme.
        /// </summary>
        /// <param name="drawingTheme"></param>
        public bwObjScrollArea(DrawingTheme drawingTheme)
            : base(drawingTheme)
        {
        }

        /// <summary>
        /// Adds the object to the list of the group child objects.
        /// </summary>
        /// <param name="oObject">The object.</param>
        public void AddObject(bwStageObject oObject)
        {
            // The child list is created lazily, so Objects stays null until a child is added or
            // deserialized.
            if (m_lObjects == null)
            {
                m_lObjects = new bwStageObjectList();
            }
            // The parent is set before the child is added, so listed children always point back to
            // this scroll area.
            oObject.ObjectParent = this;
            m_lObjects.Add(oObject);
        }

        /// <summary>
        /// Finds an object by searching the contained objects ID.
        /// </summary>
        /// <param name="strId">The unique id for the object.</param>
        /// <returns>The child object.</returns>
        public bwStageObject FindObject(string strId)
        {
            bwStageObject oObject = null;
            // Returns null when the scroll area has no children.
            if (m_lObjects != null)
            {
                oObject = m_lObjects.FindObject(strId);
            }
            return oObject;
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets the scroll areas content width.
        /// </summary>
        [XmlAttribute("contentwidth")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "contentwidth")]
        public int ContentWidth
        {
            get { return m_nContentWidth; }
            set { m_nContentWidth = value; }
        }

        /// <summary>
        /// Gets or sets the scroll areas content height.
        /// </summary>
        [XmlAttribute("contentheight")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "contentheight")]
        public int ContentHeight
        {
            get { return m_nContentHeight; }
            set { m_nContentHeight = value; }
        }

        /// <summary>
        /// Gets or sets the scroll areas child object list.
        /// </summary>
        [XmlElement("objects")]
        public bwStageObjectList Objects
        {
            get { return m_lObjects; }
            set { m_lObjects = value; }
        }
        #endregion

        #region bwIObjectList interface functions

        /// <summary>
        /// Explicit interface members forward to the public ones, so interface callers and direct
        /// callers see the same list.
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
        /// Returns null when there is no child list; otherwise the lookup is left to the child
        /// list.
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
        /// Passes the scroll area itself as the parent for the children's flattening. Nothing
        /// happens without children.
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
        /// The area's own links are recorded first, then the children's. A null child list is
        /// skipped.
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
        /// The area's own assets are recorded first, then the children's.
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
