/*
 * Defines an "open_swf" action. It names a url, a size and six bool flags for the browser window
 * it opens, with all nine values stored as XML attributes. Its public Width and Height, along with
 * the window flags, are how it meets IbwActBrowserSettings. Equals compares all nine values and
 * GetHashCode XORs the same nine values, so equal actions always hash alike.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Windows;

namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	// This class cannot be inherited
	public sealed class bwActOpenSwf : bwAction, IbwActBrowserSettings
	{
		#region Constructor(s)

		public bwActOpenSwf()
		{
		}

		/// <summary>
		/// The window flags are not constructor parameters; they all start false and must be set
		/// through the properties afterward.
		/// </summary>
		public bwActOpenSwf(
			string strUrl,
			int nWidth,
			int nHeight
			)
		{
			m_strUrl = strUrl;
			m_nWidth = nWidth;
			m_nHeight = nHeight;
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "open_swf";

		#endregion

		#region Public Members

		/// <summary>
		/// The size fields default to 0 and every window flag defaults to false, so an action built
		/// empty asks for no window extras.
		/// </summary>
		private int m_nWidth;
		private int m_nHeight;
		private bool m_bWndStatus;
		private bool m_bWndToolbar;
		private bool m_bWndLocation;
		private bool m_bWndMenubar;
		private bool m_bWndScrollbar;
		private bool m_bWndResizable;
		private string m_strUrl = "";

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// Url
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("url")]
		public string Url
		{
			get { return m_strUrl; }
			set { m_strUrl = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Width
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("width")]
		public int Width
		{
			get { return m_nWidth; }
			set { m_nWidth = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Height
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("height")]
		public int Height
		{
			get { return m_nHeight; }
			set { m_nHeight = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndStatus
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("status")]
		public bool WndStatus
		{
			get { return m_bWndStatus; }
			set { m_bWndStatus = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndToolbar 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("toolbar")]
		public bool WndToolbar
		{
			get { return m_bWndToolbar; }
			set { m_bWndToolbar = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndLocation 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("location")]
		public bool WndLocation
		{
			get { return m_bWndLocation; }
			set { m_bWndLocation = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndMenubar 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("menubar")]
		public bool WndMenubar
		{
			get { return m_bWndMenubar; }
			set { m_bWndMenubar = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndScrollbar 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("scrollbars")]
		public bool WndScrollbar
		{
			get { return m_bWndScrollbar; }
			set { m_bWndScrollbar = value; }
		}

		//////////////////////////////////////////////////////////////////
		// WndResizable 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("resizable")]
		public bool WndResizable
		{
			get { return m_bWndResizable; }
			set { m_bWndResizable = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Overrides 
		//////////////////////////////////////////////////////////////////

		public override bool Equals(object obj)
		{
			var action = obj as bwActOpenSwf;
			if (action == null)
				return false;

			// All nine values must match. For example, two actions with the same url and size that
			// differ only in WndToolbar are not equal.
			return (
				Url          == action.Url &&
				Width        == action.Width &&
				Height       == action.Height &&
				WndLocation  == action.WndLocation &&
				WndMenubar   == action.WndMenubar &&
				WndResizable == action.WndResizable &&
				WndScrollbar == action.WndScrollbar &&
				WndStatus    == action.WndStatus &&
				WndToolbar   == action.WndToolbar);
		}

		public override int GetHashCode()
		{
			// XOR is order-blind, so a 640 by 480 action and a 480 by 640 action with everything
			// else equal get the same hash; Equals still tells them apart. True flags hash to 1,
			// so two flags that are both true cancel each other out.
			return Url.GetHashCode() ^
				Width.GetHashCode() ^
				Height.GetHashCode() ^
				WndLocation.GetHashCode() ^
				WndMenubar.GetHashCode() ^
				WndResizable.GetHashCode() ^
				WndScrollbar.GetHashCode() ^
				WndStatus.GetHashCode() ^
				WndToolbar.GetHashCode();
		}

		#endregion
	}
}
