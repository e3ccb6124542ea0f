/*
 * Abstract base for sized display objects that adds width, height, resume, hand-cursor and
 * background settings to bwObject. It widens the set of supported events with four transition
 * events and passes slide map registration down to its background. The background element is left
 * out of serialization when the inherited ConformanceLevel is Fragment.
 */
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Drawing.Theme;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
	public abstract class bwDisplayObject : bwObject
	{
		internal const string UseHandCursorJsonPropertyName = "useHandCursor";
		
		protected int m_nWidth;
		protected int m_nHeight;
		private bool m_bResume;
		/// <summary>
		/// Defaults to true, so objects show the hand cursor unless told otherwise; none of the
		/// constructors changes it.
		/// </summary>
		protected bool m_bUseHandCursor = true;
		private bwBackground m_bgBackground;

		/// <summary>
		/// Virtual defaults of 1 that subclasses can override; this class itself does not read
		/// them.
		/// </summary>
		internal virtual int DepthIncrement => 1;

		internal virtual int StartingChildDepth => 1;

		protected bwDisplayObject()
		{
		}

		protected bwDisplayObject(DrawingTheme drawingTheme)
		{
			DrawingTheme = drawingTheme;
		}

		protected bwDisplayObject(string strId)
			: base(strId)
		{
		}

		protected bwDisplayObject(string strId, int nWidth, int nHeight, bool bResume = false, bwBackground bgBackground = null)
			: base(strId)
		{
			m_nWidth = nWidth;
			m_nHeight = nHeight;
			m_bResume = bResume;
			m_bgBackground = bgBackground;
		}

		/// <summary>
		/// The base check runs first, and the transition events are matched only when it rejects
		/// the event. Matching compares exact types, so a subclass of a transition event is not
		/// accepted by this step.
		/// </summary>
		public override bool IsEventSupported(bwEvent evt)
		{
			bool bSupported = base.IsEventSupported(evt);

			if (!bSupported)
			{
				var eventType = evt.GetType();
				bSupported = 
					eventType == typeof(bwEvtTransitionIn) ||
					eventType == typeof(bwEvtTransitionInComplete) ||
					eventType == typeof(bwEvtTransitionOut) ||
					eventType == typeof(bwEvtTransitionOutComplete);
			}

			return bSupported;
		}

		[System.Xml.Serialization.XmlAttribute("width")]
		[JsonProperty]
		public int Width
		{
			get { return m_nWidth; }
			set { m_nWidth = value; }
		}

		[System.Xml.Serialization.XmlAttribute("height")]
		[JsonProperty]
		public int Height
		{
			get { return m_nHeight; }
			set { m_nHeight = value; }
		}

		[System.Xml.Serialization.XmlAttribute("resume")]
		[JsonProperty]
		public bool Resume
		{
			get { return m_bResume; }
			set { m_bResume = value; }
		}

		[System.Xml.Serialization.XmlAttribute("usehandcursor")]
		[JsonProperty(PropertyName = UseHandCursorJsonPropertyName)]
		public bool UseHandCursor
		{
			get { return m_bUseHandCursor; }
			set { m_bUseHandCursor = value; }
		}

		/// <summary>
		/// Found by the serializers through its name; when ConformanceLevel is Fragment the
		/// background element is omitted.
		/// </summary>
		public bool ShouldSerializeBackground()
		{
			return ConformanceLevel != System.Xml.ConformanceLevel.Fragment;
		}

		[System.Xml.Serialization.XmlElement("background")]
		[JsonProperty]
		public bwBackground Background
		{
			get { return m_bgBackground; }
			set { m_bgBackground = value; }
		}

		[System.Xml.Serialization.XmlIgnore]
		[JsonIgnore]
		public DrawingTheme DrawingTheme { get; set; }

		/// <summary>
		/// Add an slide map asset to an object
		/// </summary>
		public virtual void AddSlideMapAsset(bwSlideMapRef slideRef)
		{
			// Reads Background once into a local so the null check and the call see the same
			// object.
			var background = Background;
			if (background != null)
			{
				background.AddSlideMapAsset(slideRef);
			}
		}
	}
}
