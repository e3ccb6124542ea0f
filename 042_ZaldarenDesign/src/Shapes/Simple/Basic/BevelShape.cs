/*
 * Models the bevel shape as a kind of FrameShape, written to XML under the element name "bevel".
 * Initialize sets its resource display name and a foreground color of the theme's Dark1. The
 * frame-specific geometry and appearance come from the FrameShape base. LayerType and
 * ShapeRendererType point at BevelShapeLayer and the Bevel renderer.
 */
using System;
using Zaldaren.Enums;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Zaldaren.Timeline;
using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Design.Properties;
using System.Runtime.Serialization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime;
using MessagePack;
using Newtonsoft.Json.Linq;
using HtmlAgilityPack;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.Shapes.Simple.Basic
{
	[Serializable]
	public sealed class BevelShape : FrameShape
	{
        public const string LocalName = "bevel";

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            name = DefaultTypeName;
            // Set after base initialization, so the Dark1 foreground replaces any foreground the
            // base initialization chose.
            this.Appearance.ForeColor = ThemeColor.FromTheme(ThemeColorType.Dark1);
        }

        public BevelShape()
		{
		}

		public BevelShape(BevelShape other, CopyOptions copyOptions)
			: base(other, copyOptions)
		{
		}

		public BevelShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
			: base(xelement, context)
		{
		}

		protected override XName XName
		{
			get { return LocalName; }
		}

        /// <summary>
        /// Selects the icon the timeline shows for this shape.
        /// </summary>
        protected override StockImages TimeLayerIconType
        {
            get
            {
                return StockImages.BevelShape;
            }
        }

        public override ShapeGroup ShapeGroup
		{
			get
			{
				return Zaldaren.Design.ShapeGroup.Shape;
			}
		}

        public override string PluralTriggerDescription
        {
            get { return Properties.Resources.TheBevels; }
        }

        protected override string DefaultTypeName
        {
            get { return Properties.Resources.Bevel; }
        }

		/// <summary>
		/// The framework creates this type as the shape's timeline layer.
		/// </summary>
		protected override Type LayerType
		{
			get { return typeof (BevelShapeLayer); }
		}

        public override ShapeRendererType ShapeRendererType
        {
            get
            {
                return Zaldaren.Design.ShapeRendererType.Bevel;
            }
        }

        /// <summary>
        /// Private constructor for [Serializable] deserialization; the base restores all state.
        /// </summary>
        private BevelShape(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
