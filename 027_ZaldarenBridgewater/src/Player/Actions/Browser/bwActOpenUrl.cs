/*
 * Defines an "open_url" action: a url, a target window name and the size and controls of that
 * window, with each value stored as an XML attribute. Most properties also carry a JSON name equal
 * to their XML attribute, so both formats use the same keys. The window size is exposed as
 * WndWidth and WndHeight and mapped explicitly onto IbwActBrowserSettings.Width and Height. Equals
 * and GetHashCode both cover the same twelve properties.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Windows;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	// This class cannot be inherited
	public sealed class bwActOpenUrl : bwAction, IbwActBrowserSettings
	{
		#region Constructor(s)

		public bwActOpenUrl()
		{
		}

		/// <summary>
		/// This chains with an empty window, not with CurrentWindowName. So new bwActOpenUrl(url)
		/// has Window == "", while the parameterless constructor leaves "_self".
		/// </summary>
		public bwActOpenUrl(
			string url
			) : this(url, "")
		{
		}

		public bwActOpenUrl(
			string url,
			string window
			)
		{
			m_strUrl = url;
			m_strWindow = window;
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "open_url";
		/// <summary>
		/// "_self" and "_blank" are the standard HTML target names for the current window and a new
		/// window.
		/// </summary>
		public const string CurrentWindowName = "_self";
		public const string NewWindowName = "_blank";

		#endregion

		#region Public Members

		private bool m_bWndUseDefaultControls;
		private bool m_bWndStatus;
		private bool m_bWndToolbar;
		private bool m_bWndLocation;
		private bool m_bWndMenubar;
		private bool m_bWndScrollbar;
		private string m_strUrl           = "";
		/// <summary>
		/// Defaults to the current window, so an action deserialized without a window attribute
		/// keeps "_self".
		/// </summary>
		private string m_strWindow        = CurrentWindowName;
		/// <summary>
		/// The size mode starts at eWindowSize.defaultsize. The width and height of 100 are
		/// starting values, and resizable starts true, unlike the other window flags, which start
		/// false.
		/// </summary>
		private eWindowSize m_eWndUseDefaultSize = eWindowSize.defaultsize;
		private int    m_nWndWidth   = 100;
		private int    m_nWndHeight  = 100;
		private bool   m_bWndResizable = true;

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// Url
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("url")]
		public string Url
		{
			get { return m_strUrl; }
			// Url carries no JsonProperty, so in JSON it keeps its property name "Url"; Window
			// below does the same.
			set { m_strUrl = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Window 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("window")]
		public string Window
		{
			get { return m_strWindow; }
			set { m_strWindow = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndSize
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("windowsize")]
		[JsonProperty(PropertyName = "windowsize")]
		public eWindowSize WndSize
		{
			get { return m_eWndUseDefaultSize; }
			set { m_eWndUseDefaultSize = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndWidth
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("width")]
		[JsonProperty(PropertyName = "width")]
		public int WndWidth
		{
			get { return m_nWndWidth; }
			set { m_nWndWidth = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndHeight 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("height")]
		[JsonProperty(PropertyName = "height")]
		public int WndHeight
		{
			get { return m_nWndHeight; }
			set { m_nWndHeight = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndUseDefaultControls 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("usedefaultcontrols")]
		[JsonProperty(PropertyName = "usedefaultcontrols")]
		public bool WndUseDefaultControls
		{
			get { return m_bWndUseDefaultControls; }
			set { m_bWndUseDefaultControls = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndStatus
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("status")]
		[JsonProperty(PropertyName = "status")]
		public bool WndStatus
		{
			get { return m_bWndStatus; }
			set { m_bWndStatus = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndToolbar 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("toolbar")]
		[JsonProperty(PropertyName = "toolbar")]
		public bool WndToolbar
		{
			get { return m_bWndToolbar; }
			set { m_bWndToolbar = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndLocation 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("location")]
		[JsonProperty(PropertyName = "location")]
		public bool WndLocation
		{
			get { return m_bWndLocation; }
			set { m_bWndLocation = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndMenubar 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("menubar")]
		[JsonProperty(PropertyName = "menubar")]
		public bool WndMenubar
		{
			get { return m_bWndMenubar; }
			set { m_bWndMenubar = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndScrollbar 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("scrollbars")]
		[JsonProperty(PropertyName = "scrollbars")]
		public bool WndScrollbar
		{
			get { return m_bWndScrollbar; }
			set { m_bWndScrollbar = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndResizable 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("resizable")]
		[JsonProperty(PropertyName = "resizable")]
		public bool WndResizable
		{
			get { return m_bWndResizable; }
			set { m_bWndResizable = value; }
		}

		//////////////////////////////////////////////////////////////////
		// IbwActBrowserSettings 
		//////////////////////////////////////////////////////////////////
		[XmlIgnore]
		int IbwActBrowserSettings.Width
		{
			// The interface members read and write WndWidth and WndHeight directly, so a change
			// through either path shows up in both.
			get { return WndWidth; }
			set { WndWidth = value; }
		}

		[XmlIgnore]
		int IbwActBrowserSettings.Height
		{
			get { return WndHeight; }
			set { WndHeight = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Overrides 
		//////////////////////////////////////////////////////////////////

		public override bool Equals(object obj)
		{
			var action = obj as bwActOpenUrl;
			if (action == null)
				return false;

			// All twelve properties must match, including Window. So "" and "_self" count as
			// different even though both may open in the same place.
			return (
				Url                    == action.Url &&
				Window                 == action.Window &&
				WndHeight              == action.WndHeight &&
				WndWidth               == action.WndWidth &&
				WndLocation            == action.WndLocation &&
				WndMenubar             == action.WndMenubar &&
				WndResizable           == action.WndResizable &&
				WndScrollbar           == action.WndScrollbar &&
				WndSize                == action.WndSize &&
				WndStatus              == action.WndStatus &&
				WndToolbar             == action.WndToolbar &&
				WndUseDefaultControls  == action.WndUseDefaultControls);
		}

		public override int GetHashCode()
		{
			// Window.GetHashCode runs on the stored string, and the XOR mixes in every value that
			// Equals compares. WndSize is an enum, so its hash comes from its underlying number.
			return Url.GetHashCode() ^
				Window.GetHashCode() ^
				WndHeight.GetHashCode() ^
				WndWidth.GetHashCode() ^
				WndLocation.GetHashCode() ^
				WndMenubar.GetHashCode() ^
				WndResizable.GetHashCode() ^
				WndScrollbar.GetHashCode() ^
				WndSize.GetHashCode() ^
				WndStatus.GetHashCode() ^
				WndToolbar.GetHashCode() ^
				WndUseDefaultControls.GetHashCode();
		}
		#endregion
	}
}
