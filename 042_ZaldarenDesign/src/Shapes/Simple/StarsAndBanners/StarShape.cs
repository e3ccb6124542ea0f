/*
 * Star drawing shape whose icon follows the renderer's point count. The two-argument Initialize
 * runs normal initialization, sets the count on the renderer through IStarShapeRenderer and drops
 * the cached icon. TimeLayerImage then loads the shared stock image for the icon type that
 * TimeLayerIconType picks from the count.
 */
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    [Serializable]
    public sealed class StarShape : DrawingShape
    {
        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            name = DefaultTypeName;
        }

        public override string PluralTriggerDescription => Design.Properties.Resources.TheStars;

        protected override string DefaultTypeName => Properties.Resources.Star;

        public void Initialize(ISlideBase slide, int points)
        {
            Initialize(slide);

            // Renderer must implement IStarShapeRenderer; otherwise the as cast gives null and the
            // next line throws.
            IStarShapeRenderer shapeRenderer = Renderer as IStarShapeRenderer;
            shapeRenderer.Points = points;
            // Clearing the cache makes the next TimeLayerImage read fetch the icon for the new
            // count.
            icon = null;
        }

        /// <summary>
        /// Local name in XML.
        /// </summary>
        public const string LocalName = "star";

        public StarShape()
        {
        }


        public StarShape(StarShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        /// <summary>
        /// XML
        /// </summary>
        public StarShape(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        protected override XName XName => LocalName;

        /// <summary>
        /// Icon cache, filled lazily by TimeLayerImage and cleared when the point count changes.
        /// </summary>
        private Image icon;

        public override Image TimeLayerImage
        {
            get
            {
                // Loads at most once while the cache is empty; with StockImages.None nothing is
                // loaded and null is returned.
                if (TimeLayerIconType != StockImages.None && icon == null)
                {
                    icon = StockResources.GetSharedImage(TimeLayerIconType);
                }

                return icon;
            }
        }

        protected override StockImages TimeLayerIconType
        {
            get
            {
                StockImages s;
                // Counts with their own icon are 4, 5, 6, 7, 8, 10, 12, 16, 24 and 32. Any other
                // count, such as 9 or 20, shows the five-point icon.
                switch ((Renderer as IStarShapeRenderer).Points)
                {
                    case 4:
                        s = StockImages.Point4StarShape;
                        break;
                    case 5:
                        s = StockImages.Point5StarShape;
                        break;
                    case 6:
                        s = StockImages.Point6StarShape;
                        break;
                    case 7:
                        s = StockImages.Point7StarShape;
                        break;
                    case 8:
                        s = StockImages.Point8StarShape;
                        break;
                    case 10:
                        s = StockImages.Point10StarShape;
                        break;
                    case 12:
                        s = StockImages.Point12StarShape;
                        break;
                    case 16:
                        s = StockImages.Point16StarShape;
                        break;
                    case 24:
                        s = StockImages.Point24StarShape;
                        break;
                    case 32:
                        s = StockImages.Point32StarShape;
                        break;
                    default:
                        s = StockImages.Point5StarShape;
                        break;
                }

                return s;
            }
        }

        public override ShapeGroup ShapeGroup => ShapeGroup.Star;

        protected override Type LayerType => typeof(StarShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Star;

        private StarShape(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
