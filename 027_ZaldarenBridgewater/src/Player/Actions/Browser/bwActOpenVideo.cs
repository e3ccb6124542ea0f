/*
 * Defines an "open_video" action. It holds the video url, type, volume, size, duration and
 * playback options, plus six browser window flags, and all fourteen values are XML attributes. Its
 * public Width and Height and the window flags are how it meets IbwActBrowserSettings. Only the
 * parameterless constructor exists, so every value starts at its field default and is then set by
 * the serializer or by code. Equals and GetHashCode both cover all fourteen properties.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Bridgewater.Player.Objects.Data;

namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	// This class cannot be inherited
	public sealed class bwActOpenVideo : bwAction, IbwActBrowserSettings
	{
		#region Constructor(s)

		public bwActOpenVideo()
		{
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "open_video";

		#endregion

		#region Public Members

		/// <summary>
		/// Starting values are an mp4 type, volume 80, and both playbar and autoplay on. Everything
		/// else is 0 or false, so the window flags are all off.
		/// </summary>
		private eVideoType m_eType = eVideoType.mp4;
		private int m_nVolume   = 80;
		private string m_strUrl = "";
		private bool m_bPlaybar = true;
		private bool m_bAutoPlay = true;
		private int m_nWidth;
		private int m_nHeight;
		/// <summary>
		/// Duration is a plain int read straight from the attribute; this class applies no unit or
		/// range to it.
		/// </summary>
		private int m_nDuration;
		private bool m_bWndStatus;
		private bool m_bWndToolbar;
		private bool m_bWndLocation;
		private bool m_bWndMenubar;
		private bool m_bWndScrollbar;
		private bool m_bWndResizable;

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
		// Type 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("type")]
		public eVideoType Type
		{
			get { return m_eType; }
			set { m_eType = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Volume 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("volume")]
		public int Volume
		{
			// Volume is stored as given, and values outside any range are not clamped here.
			get { return m_nVolume; }
			set { m_nVolume = value; }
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
		// Duration 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("duration")]
		public int Duration
		{
			get { return m_nDuration; }
			set { m_nDuration = value; }
		}

		//////////////////////////////////////////////////////////////////
		// Playbar 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("playbar")]
		public bool Playbar
		{
			get { return m_bPlaybar; }
			set { m_bPlaybar = value; }
		}

		//////////////////////////////////////////////////////////////////
		// AutoPlay 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("autoplay")]
		public bool AutoPlay
		{
			get { return m_bAutoPlay; }
			set { m_bAutoPlay = value; }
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
			var action = obj as bwActOpenVideo;
			if (action == null)
				return false;

			// All fourteen properties must match. For example, two actions that are the same
			// except for volume 80 versus 60 are not equal.
			return (Url          == action.Url &&
				Width        == action.Width &&
				Height       == action.Height &&
				AutoPlay     == action.AutoPlay &&
				Duration     == action.Duration &&
				Playbar      == action.Playbar &&
				Type         == action.Type &&
				Volume       == action.Volume &&
				WndLocation  == action.WndLocation &&
				WndMenubar   == action.WndMenubar &&
				WndResizable == action.WndResizable &&
				WndScrollbar == action.WndScrollbar &&
				WndStatus    == action.WndStatus &&
				WndToolbar   == action.WndToolbar);
		}

		public override int GetHashCode()
		{
			// XORing ints folds them together without regard to order, so a 640 by 480 video and a
			// 480 by 640 video with everything else equal share a hash. Playbar and AutoPlay both
			// true also cancel each other out.
			return Url.GetHashCode() ^
				Width.GetHashCode() ^
				Height.GetHashCode() ^
				AutoPlay.GetHashCode() ^
				Duration.GetHashCode() ^
				Playbar.GetHashCode() ^
				Type.GetHashCode() ^
				Volume.GetHashCode() ^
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
