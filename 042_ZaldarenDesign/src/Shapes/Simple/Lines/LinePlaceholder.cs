/*
 * A line shape that acts as a placeholder. Most Default* text properties are routed to a
 * PlaceholderDefaults object, while the explicit IPlaceholderBaseProperties members return the
 * inherited line-shape values through base calls. The defaults object keeps a BaseProperties
 * reference to its owner: the parameterless constructor passes this in, and the copy constructor,
 * ReadXElement and OnDeserialization reassign it after cloning or restoring. XML and binary
 * serialization both store the defaults next to the base shape data. CreateShape produces plain
 * line shapes linked back to this placeholder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects;
using System.Drawing.Drawing2D;
using Zaldaren.History;
using System.Xml.Serialization;
using Zaldaren.Enums;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;
using TextDirection = Zaldaren.Enums.TextDirection;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;

namespace Zaldaren.Design.Shapes.Simple.Lines
{
    [Serializable]
    public sealed class LinePlaceholder : LineShape, IPlaceholder, IPlaceholderProperties, IPlaceholderBaseProperties
    {
		/// <summary>
		/// Element name under which this shape type is written to XML.
		/// </summary>
		public const string LocalName = "linePh";
		protected override XName XName {
			get { return (XName)LocalName; }
		}
		
		PlaceholderDefaults defaults;
        public IPlaceholderDefaults Defaults
        {
            get { return defaults; }
        }
        /// <summary>
        /// UnionWith adds the defaults' feature names to the set returned by the base; a null
        /// defaults object adds nothing.
        /// </summary>
        public override ISet<string> ManifestFeatureNames
        {
            get
            {
				var features = base.ManifestFeatureNames;
                if(defaults != null)
                    features.UnionWith(defaults.ManifestFeatureNames);

				return features;
            }
        }
        /// <summary>
        /// Beginning and ending live preview both call the base first and then the defaults object,
        /// so the two preview states stay paired.
        /// </summary>
        public override void OnBeginLivePreview()
        {
            base.OnBeginLivePreview();
            Defaults.BeginLivePreview();
        }
        public override void EndLivePreview()
        {
            base.EndLivePreview();
            Defaults.EndLivePreview();
        }
        PlaceholderDefaults CreateDefaults()
        {
            return new PlaceholderDefaults(this);
        }
        /// <summary>
        /// The new shape is initialized on the given slide, or on this placeholder's own slide when
        /// null. It carries this placeholder's type and a reference back to it.
        /// </summary>
        IShape IPlaceholder.CreateShape(ISlideBase slide)
        {
            var lineShape = ShapeFactory.Create<LineShape>(shape => shape.Initialize(slide ?? Slide));
            lineShape.PlaceholderType = this.PlaceholderType;
            lineShape.Placeholder = this;
            return lineShape;
        }
        public LinePlaceholder() 
        {
            defaults = CreateDefaults();
        }
		/// <summary>
		/// The defaults are cloned with the same copy options, and the clone's BaseProperties is
		/// then set to this copy; a null clone is left as is.
		/// </summary>
		public LinePlaceholder(LinePlaceholder other, CopyOptions copyOptions) : base(other, copyOptions)
        {
			defaults = ObjectCloner.CloneMember<PlaceholderDefaults>(other.defaults, copyOptions);
			if (defaults != null) defaults.BaseProperties = this;
		}
		public LinePlaceholder(System.Xml.Linq.XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context) { }

		/// <summary>
		/// The defaults are written as a child element named "defaults", which ReadXElement reads
		/// back.
		/// </summary>
		public override XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer) {
			var x = base.CreateXElement(writer);
			x.Add(defaults.CreateXElement(writer, (XName)"defaults"));

			return x;
		}
		/// <summary>
		/// The base state is read first; a new defaults object is then built from the "defaults"
		/// child and bound to this shape.
		/// </summary>
		public override void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) {
			base.ReadXElement(xelement, context);
			
			defaults = new PlaceholderDefaults(xelement.Element((XName)"defaults"), context);
			defaults.BaseProperties = this;
		}

		#region IPlaceholder Members

		protected override bool PreserveGuid
        {
            get { return true; }
        }

        #endregion

        #region IPlaceholderProperties Members

		/// <summary>
		/// This and the following Default* members read and write through the defaults object cast
		/// to IPlaceholderProperties, not through the inherited line-shape storage.
		/// </summary>
		public bool DefaultZoom {
			get { return ((IPlaceholderProperties)Defaults).DefaultZoom; }
			set { ((IPlaceholderProperties)Defaults).DefaultZoom = value; }
		}
		/// <summary>
		/// Null when this shape has no parent placeholder.
		/// </summary>
		public IExplicitPlaceholderDefaults ParentPlaceholderExplicitDefaults
        {
            get { return this.Placeholder?.Defaults.ExplicitDefaults; }
        }

        public override string DefaultFontName
        {
            get { return ((IPlaceholderProperties)Defaults).DefaultFontName; }
            set { ((IPlaceholderProperties)Defaults).DefaultFontName = value; }
        }

        /// <summary>
        /// True only when the owning slide is a layout.
        /// </summary>
        public bool IsLayoutPlaceholder
        {
            get
            {
                return Slide is IBaseLayout;
            }
        }

		public override float GetDefaultFontSize() {
			return ((IPlaceholderProperties)Defaults).GetDefaultFontSize();
		}
		public override void SetDefaultFontSize(float scaledFontSize) {
			((IPlaceholderProperties)Defaults).SetDefaultFontSize(scaledFontSize);
		}
		/// <summary>
		/// Scaling calls the defaults object directly, while getting and setting the size go
		/// through the IPlaceholderProperties cast.
		/// </summary>
		public override void ScaleDefaultFontSize(float scale) {
            Defaults.ScaleDefaultFontSize(scale);
        }
        public override FontStyle DefaultFontStyle
        {
            get { return ((IPlaceholderProperties)Defaults).DefaultFontStyle; }
            set { ((IPlaceholderProperties)Defaults).DefaultFontStyle = value; }
        }

        public override CapitalizationType DefaultCapitalizationType
        {
            get { return ((IPlaceholderProperties)Defaults).DefaultCapitalizationType; }
            set { ((IPlaceholderProperties)Defaults).DefaultCapitalizationType = value; }
        }

        public override ThemeColor DefaultForeColor
        {
            get { return ((IPlaceholderProperties)Defaults).DefaultForeColor; }
            set { ((IPlaceholderProperties)Defaults).DefaultForeColor = value; }
        }

        public override VerticalAlign DefaultVerticalAlign
        {
            get { return ((IPlaceholderProperties)Defaults).DefaultVerticalAlign; }
            set { ((IPlaceholderProperties)Defaults).DefaultVerticalAlign = value; }
        }

        public override HorizontalAlign DefaultHorizontalAlign
        {
            get { return ((IPlaceholderProperties)Defaults).DefaultHorizontalAlign; }
            set { ((IPlaceholderProperties)Defaults).DefaultHorizontalAlign = value; }
        }

        public override TextDirection DefaultTextDirection
        {
            get { return ((IPlaceholderProperties)Defaults).DefaultTextDirection; }
            set { ((IPlaceholderProperties)Defaults).DefaultTextDirection = value; }
        }

        public override bool DefaultTextShadow
		{
			get { return ((IPlaceholderProperties)Defaults).DefaultTextShadow; }
			set { ((IPlaceholderProperties)Defaults).DefaultTextShadow = value; }
		}
		#endregion
		#region IPlaceholderBaseProperties Members
		/// <summary>
		/// These explicit members call the base class and bypass the overrides above. Code holding
		/// this shape as IPlaceholderBaseProperties, as the defaults' BaseProperties reference
		/// does, therefore sees the line shape's own values instead of the defaults.
		/// </summary>
		string IPlaceholderBaseProperties.DefaultFontName { get { return base.DefaultFontName; } }
		FontStyle IPlaceholderBaseProperties.DefaultFontStyle { get { return base.DefaultFontStyle; } }
		CapitalizationType IPlaceholderBaseProperties.DefaultCapitalizationType { get { return base.DefaultCapitalizationType; } }
		ThemeColor IPlaceholderBaseProperties.DefaultForeColor { get { return base.DefaultForeColor; } }
		VerticalAlign IPlaceholderBaseProperties.DefaultVerticalAlign { get { return base.DefaultVerticalAlign; } }
		HorizontalAlign IPlaceholderBaseProperties.DefaultHorizontalAlign { get { return base.DefaultHorizontalAlign; } }
		TextDirection IPlaceholderBaseProperties.DefaultTextDirection { get { return base.DefaultTextDirection; } }
		bool IPlaceholderBaseProperties.DefaultTextShadow { get { return base.DefaultTextShadow; } }
		/// <summary>
		/// Records history through this shape's HistoryCollectionItem view.
		/// </summary>
		void IPlaceholderBaseProperties.AddHistory(string transactionName) { ((HistoryCollectionItem)this).AddHistory(transactionName); }

		float IPlaceholderBaseProperties.GetDefaultFontSize() { return base.GetDefaultFontSize(); }
		void IPlaceholderBaseProperties.ScaleDefaultFontSize(float scale) { base.ScaleDefaultFontSize(scale); }

		#endregion
		/// <summary>
		/// Paint layers for this shape are created as LinePlaceholderLayer.
		/// </summary>
		protected override Type LayerType {
			get {
				return typeof(LinePlaceholderLayer);
			}
		}

		#region Serialization
		/// <summary>
		/// Binary deserialization restores only the defaults field here. BaseProperties is rebound
		/// in OnDeserialization, which runs after the object graph is complete.
		/// </summary>
		LinePlaceholder(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            defaults = (PlaceholderDefaults)info.GetValue("defaults", typeof(PlaceholderDefaults));
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("defaults", defaults);
        }
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            defaults.BaseProperties = this;
        }
        #endregion

    }
}
