/*
 * Implements a scrollable container shape that hides its text and keeps a horizontal-scroll flag,
 * saved as the XML attribute hScroll and the binary entry hscroll. When published, the panel
 * becomes a bwObjScrollArea whose content size is measured from the rotated bounds of its
 * children. In HTML5 output its data is stored under the stage object's Id and read back when the
 * object data is built. Child stage objects are added to and looked up in the player-side list
 * found through GetPlayerContainer. Its timeline span widens to the whole slide for AlwaysShow or
 * ShowUntilEnd.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Shapes.Controls
{
    [Serializable]
    public class Panel : ScrollableControl, IPlayerContainer, IPanelShape
    {
        #region Constructors

        public Panel()
        {
        }

        /// <summary>
        /// The copy constructor copies hscroll itself; everything else comes from the base copy.
        /// </summary>
        public Panel(Panel other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            hscroll = other.hscroll;
        }

        public Panel(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        #endregion

        #region Overrides of Shape

        public override bool CanFormatText => false;

        /// <summary>
        /// local xml element name
        /// </summary>
        public const string LocalName = "pnl";

        protected override XName XName => LocalName;

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            HideText = true;
        }

        #endregion

        #region Overrides of ScrollableControl

        protected override Type LayerType => typeof(PanelLayer);

        public override bool SupportsStates => false;

        #endregion

        #region Properties

        private bool hscroll;

        public bool HScroll
        {
            get => hscroll;
            set => hscroll = value;
        }

        #endregion

        #region Overrides of Shape

        /// <summary>
        /// After the base handling, the slide's shape collection is added to an undo group labelled
        /// with the AdjustChildren resource, which the using block closes straight away.
        /// </summary>
        public override void OnMoving(MoveReason moveReason)
        {
            base.OnMoving(moveReason);
            using (var group = UndoManager.BeginUndoGrouping(Properties.Resources.AdjustChildren))
                group.Add(Slide.Shapes);
        }

        #endregion

        #region Implementation of ITimeCollectionItem

        /// <summary>
        /// AlwaysShow or ShowUntilEnd stretches the end to Slide.Duration; otherwise EndTime is
        /// used as is.
        /// </summary>
        public int ActualEndTime
        {
            get
            {
                var endTime = EndTime;
                if (AlwaysShow || ShowUntilEnd)
                    endTime = Slide.Duration;
                return endTime;
            }
        }


        /// <summary>
        /// Only AlwaysShow moves the start to 0; ShowUntilEnd affects the end alone.
        /// </summary>
        public int ActualStartTime
        {
            get
            {
                int startTime = StartTime;
                if (AlwaysShow)
                    startTime = 0;
                return startTime;
            }
        }

        #endregion

        #region Overrides of DisplayObject

        protected override bwStageObject CreateStageObjectInstance(IPlayerService service, bwSlideBase slide)
        {
            return new bwObjScrollArea(DrawingTheme);
        }

        /// <summary>
        /// Always returns a new, empty list.
        /// </summary>
        internal static ArrayList GetTemplateColors()
        {
            var ret = new ArrayList();
            return ret;
        }

        #endregion
        #region Overrides of ShapeBase

        /// <summary>
        /// Returns null, so the panel supplies no object data through this path.
        /// </summary>
        protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
        {
            return null;
        }

        public override PenAlignment PenAlignment => PenAlignment.Inset;

        /// <summary>
        /// Sizes the stage object to the panel, then measures the scrollable content from each
        /// child's rotated rectangle in scrollable-parent coordinates.
        /// </summary>
        protected override void InitializeStageObject(InitializeStageObjectArgs args)
        {
            base.InitializeStageObject(args);
            var bwStageObj = (bwObjScrollArea)args.StageObject;
            var service = args.Service;

            var maxWidth = 0;
            ((bwDisplayObject)bwStageObj).Width = (int)Width;
            ((bwDisplayObject)bwStageObj).Height = (int)Height;

            var maxY = 0f;
            foreach (IShape child in Children.AsReadOnly())
            {
                var rect = ImagingHelper.NormalizeRectangle(child.LocationInScrollableParent);
                rect = ImagingHelper.RotateRectangle(rect, child.Rotation);
                if (rect.Bottom > maxY)
                    maxY = rect.Bottom;
                // The content width is the rightmost edge of the rotated rectangles, as the
                // height is the lowest bottom edge.
                if ((int)rect.Right > maxWidth)
                    maxWidth = (int)rect.Right;
            }

            // Only the height gets AutoScrollMargin. Children with bottoms 120 and 300 and a
            // margin height of 20 give a content height of 320, while the width stays the
            // rightmost edge. With no children the values are the margin height and 0.
            var contentHeight = (int)(maxY + AutoScrollMargin.Height);

            bwStageObj.ContentHeight = contentHeight;
            bwStageObj.ContentWidth = maxWidth;

            // Registers HTML5 data under the stage object's Id, the key
            // CreateStageObjectDataInstance uses to read it back.
            AddHtml5Data(service, bwStageObj, String.Empty, Rectangle.Round(bwStageObj.Bounds), bwStageObj.Id, null);
        }

        /// <summary>
        /// Offsets are set to zero whatever the HTML5 bounds are.
        /// </summary>
        protected override void SetStageObjectOffsetsFromHtml5Bounds(bwStageObject stageObj, Rectangle html5Bounds)
        {
            stageObj.XOffset = 0;
            stageObj.YOffset = 0;
        }

        protected override bwObjectData CreateStageObjectDataInstance(ObjectDataEventArgs2 e)
        {
            // For HTML5 output the object data wraps the data stored under this stage object's Id;
            // other services get the base behavior.
            if (e.Service.Html5)
            {
                var iscroll = e.StageObj.GetHtml5Data(e.StageObj.Id);
                var data = new bwObjectData { Html5Data = iscroll };
                return data;
            }
            return base.CreateStageObjectDataInstance(e);
        }

        #endregion

        #region Serialization

        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            xelement.Add(new XAttribute("hScroll", hscroll));
            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The hScroll attribute must be present, since converting a missing attribute to bool
            // throws.
            hscroll = (bool)xelement.Attribute("hScroll");
        }

        protected Panel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("hscroll", hscroll);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context)) return true;
            if (entry.GetBoolean(c, "hscroll", ref hscroll)) return true;
            return false;
        }

        #endregion

        #region Implementation of IPlayerContainer

        public virtual void AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
        {
            // If the player container is missing or is not an object list, the child is not added
            // and no error is raised.
            var container = GetPlayerContainer.GetChild(slideObj, this) as bwIObjectList;
            container?.AddObject(stageObj);
        }

        public virtual bwStageObject GetChild(bwSlideBase slide, object tag)
        {
            // A null tag is rejected, while a missing container makes the lookup return null
            // instead of throwing.
            if (tag == null)
                throw new ArgumentNullException(nameof(tag));
            return (GetPlayerContainer.GetChild(slide, this) as bwIObjectList)?.GetObject(tag);
        }

        #endregion
    }
}
